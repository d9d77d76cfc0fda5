/*
 * Drives the mail window through UI commands against the in-process server. In the first test one
 * player writes a letter; a second player logs in, finds it in the inbox, reads it and deletes a
 * letter, while the number on the hall's mail button changes. The second test walks the send
 * form's checks in the order the client raises them: recipient, subject, content, then sending to
 * oneself. It also shows that the clear button empties every field and stores no letter. Each
 * scenario starts through InHall.
 */
using System.IO;
using Xunit;

public class MailTests : GameTest
{
    /// <summary>Logs in (a new start with no saved log-in) and waits until the hall data has set the buttons.</summary>
    void InHall(string user)
    {
        Setup();
        // Removing the saved prefs makes LogIn go through the log-in form instead of a saved
        // session; File.Delete does nothing when the file is absent.
        File.Delete(Prefs);
        LogIn(user);
        // "#5" names the clone at index 5, so the hall list holds at least six items before the
        // test goes on.
        Shows("HallItem(Clone)#5", "HallView");
        Do("wait 0.2");
    }

    [Fact]
    public void ALetterReachesTheRecipientWhoReadsAndDeletesIt()
    {
        InHall("bob");
        // ui[2] is the writing panel reached through panelGuiThu; recipient, subject and content
        // are filled before the send button is pressed.
        Do("click HallView/slot_btnMail/btnMail", "click ui_mail/panelGuiThu", "type ui_mail/ui[2]/input_to_user alice",
            "type ui_mail/ui[2]/input_subject Hẹn", "type ui_mail/ui[2]/input_content Tối nay 8 giờ", "click ui_mail/ui[2]/btnSend");
        // After sending, the letter's subject shows under ui[1], the panel of sent letters.
        Shows("txtSubject \"Hẹn\"", "ui_mail/ui[1]");

        InHall("alice");
        Do("click HallView/slot_btnMail/btnMail");
        // Index 2 means at least three letters: bob's letter plus those already in the server
        // data.
        Shows("MessageItem(Clone)#2", "ui_mail/ui[0]");
        // The regex needs the sender directly followed by the subject in the dump; \s+ spans the
        // newline and indent between them.
        Assert.Matches("txtUser \"bob\"\\s+txtSubject \"Hẹn\"", Show("ui_mail/ui[0]/objAllOnGoingMessage/MessageItem(Clone)"));
        Do("click ui_mail/btnClose[0]");
        Shows("img_notification_mail\n      Text \"3\"", "HallView/slot_btnMail");

        // The server hands each letter once: the second opening shows them from the cache.
        Do("click HallView/slot_btnMail/btnMail");
        Shows("MessageItem(Clone)#2", "ui_mail/ui[0]");
        // The short wait lets the list settle before the first item is opened, which shows its
        // content inside the item.
        Do("wait 0.1", "click ui_mail/ui[0]/objAllOnGoingMessage/MessageItem(Clone)");
        Shows("txtContent \"Tối nay 8 giờ\"", "ui_mail/ui[0]/objAllOnGoingMessage/MessageItem(Clone)");
        // Reading a letter removes its unread marker.
        Assert.DoesNotContain("objUnread", Show("ui_mail/ui[0]/objAllOnGoingMessage/MessageItem(Clone)"));
        // Deletes the item at index 1; the check below shows it was the letter carrying "Chơi cùng
        // nhé".
        Do("click ui_mail/ui[0]/objAllOnGoingMessage/MessageItem(Clone)#1/btnDelete");
        Shows("Bạn có muốn xóa thư này?", "ui_dialog");
        Do("click ui_dialog/btnOk", "wait 0.1");
        Assert.DoesNotContain("Chơi cùng nhé", Show("ui_mail/ui[0]"));
        Do("click ui_mail/btnClose[0]");
        // After one letter is read and one deleted, the button shows 1 where it showed 3.
        Shows("img_notification_mail\n      Text \"1\"", "HallView/slot_btnMail");
    }

    [Fact]
    public void WritingRefusesAMissingFieldOrOneselfAndXoaDoesNotSend()
    {
        InHall("bob");
        // Sending with every field empty fails on the recipient first.
        Do("click HallView/slot_btnMail/btnMail", "click ui_mail/panelGuiThu", "click ui_mail/ui[2]/btnSend");
        Shows("Hãy nhập tên người nhận!", "ui_dialog");
        Do("click ui_dialog/btnOk", "type ui_mail/ui[2]/input_to_user bob", "click ui_mail/ui[2]/btnSend");
        Shows("Hãy nhập tiêu đề thư!", "ui_dialog");
        Do("click ui_dialog/btnOk", "type ui_mail/ui[2]/input_subject Chào", "click ui_mail/ui[2]/btnSend");
        Shows("Hãy nhập nội dung thư!", "ui_dialog");
        Do("click ui_dialog/btnOk", "type ui_mail/ui[2]/input_content Thư", "click ui_mail/ui[2]/btnSend");
        // The recipient equals the logged-in user, so the client refuses even with all fields
        // filled.
        Shows("Không thể gửi thư cho chính mình!", "ui_dialog");
        // btnXoa is pressed after a valid recipient is typed; the one-second wait gives any send
        // time to reach the server.
        Do("click ui_dialog/btnOk", "type ui_mail/ui[2]/input_to_user alice", "click ui_mail/ui[2]/btnXoa", "wait 1");
        Shows("input_to_user [input \"\"]", "ui_mail/ui[2]");
        Assert.Contains("input_subject [input \"\"]", Show("ui_mail/ui[2]"));
        Assert.Contains("input_content [input \"\"]", Show("ui_mail/ui[2]"));
        // The store is shared with the server's threads, so it is read under its lock.
        lock (Server.Store.Lock) Assert.DoesNotContain(Server.Store.Mail, letter => letter.Subject == "Chào");
    }
}
