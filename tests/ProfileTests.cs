/*
 * Checks the profile window against the log-in data, the SMS activation hint, and the avatar tab.
 * Choosing an older cached avatar there makes it current in both the profile and the hall. The
 * cache is seeded in PlayerPrefs as a date-keyed dictionary of PNG bytes before logging in. A
 * second test uses a user whose email and phone are already active.
 */
using System;
using System.Collections.Generic;
using Fields;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    [Fact]
    public void ProfileShowsTheUserAndAChosenCachedAvatarBecomesCurrent()
    {
        // An older cached avatar (2x2); the log-in adds the downloaded one (1x1) as the current one.
        PlayerPrefs.SetString(Cache.LIST_AVATAR, JsonConvert.SerializeObject(
            new Dictionary<DateTime, byte[]> { { new DateTime(2020, 1, 1), new Texture2D(2, 2).EncodeToPNG() } }));
        // The default user; the log-in downloads a 1x1 avatar and adds it to the cache beside the
        // 2x2 one.
        LogIn();
        // Until polls, so the test goes on only once the current avatar key has been written.
        Assert.True(Until(() => PlayerPrefs.HasKey(Cache.CURRENT_AVATAR)));
        Do("click HallView/userInfo");
        // Money and experience are printed with dots as thousands separators.
        Shows("txtMoney \"1.000.000\"\n    txtExp \"1.200\"\n    txtLevel \"5\"\n    txtEmail \"alice@example.com\"\n    txtPhone \"0901111111\"\n    txtVip \"1\"", "ui_profile");
        Do("click ui_profile/tabs[0]/btnSendSMS");
        Shows("KH tentaikhoan gửi tới 0900000000", "ui_dialog");
        // The avatar at index 1 is the older 2x2 cached one, as the checks below confirm.
        Do("click ui_dialog/btnOk", "click ui_profile/btnTab[1]", "click ui_profile/tabs[1]/gridAvatar/AvatarItem(Clone)#1");
        Shows("Bạn có muốn đổi sang avatar này?", "ui_dialog");
        Do("click ui_dialog/btnOk");
        // imgSelect under the 2x2 item marks it as the current avatar.
        Shows("AvatarItem(Clone)#1 [button]\n        imgAvatar [texture 2x2]\n        imgSelect", "ui_profile");
        Shows("avatar [texture 2x2]", "ui_profile/avatarMask");
        Shows("imgAvatar [texture 2x2]", "HallView/userInfo");
        // Picking from the album is not supported on this host and ends in a dialog.
        Do("click ui_profile/tabs[1]/btnPickImageFromAlbum");
        Shows("Thiết bị của bạn không được hỗ trợ!", "ui_dialog");
    }

    [Fact]
    public void ActiveEmailAndPhoneDisableTheirActivationButtons()
    {
        LogIn("carol");
        Do("click HallView/userInfo");
        // With email and phone already active, both activation buttons stay visible but cannot be
        // pressed.
        Shows("btnSendMail [button, not interactable]\n    btnSendSMS [button, not interactable]", "ui_profile");
    }
}
