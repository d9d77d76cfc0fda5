public class ContactModel { public string address, email, mobile; }
