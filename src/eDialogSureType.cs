/// <summary>
/// What a dialog asks; the confirm and cancel events carry it so each listener acts only on its
/// own question. eNone is a plain message.
/// </summary>
public enum eDialogSureType
{
    eNone,
    eQuit,
    eUpdate,
    eMustUpdate,
    eDoiThe,
    eXoaMail,
    eThayAvatar
}
