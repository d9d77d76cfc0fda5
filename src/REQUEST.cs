namespace Fields
{
    /// <summary>
    /// Realtime request commands of the table.
    /// </summary>
    public class REQUEST
    {
        public const byte KICK_USER = 14;
    }
}
