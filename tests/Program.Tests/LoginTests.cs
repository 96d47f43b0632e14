/*
 * Exercises login, registration, server choice, the starter story, character naming and the
 * account pages. Each test builds a Game and may override a canned reply. It then plays a script
 * of typed text, clicks and waits from either the login screen or the main city. Finally it checks
 * the shown transcript and the server log. Registration input is checked before any request goes
 * out, so refused input leaves no register call in the log.
 */
using System.IO;
using Xunit;

public class LoginTests
{
    [Fact]
    public void QuickLoginEntersTheMainCityWithThePlayersData()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "show");
            // The Player_Info request after quick login carries KEY1, while the email login
            // further down leads to KEY2.
            Assert.Contains("SOAP Player_Info(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("MainCityDynamic", shown);
            Assert.Contains("Label_Name: 张飞", shown);
            Assert.Contains("Label_Money: 200", shown);
        }
    }

    [Fact]
    public void RegisterRefusesABadEmailThenRegistersAndLogsIn()
    {
        using (Game game = new Game())
        {
            string refused = game.Play(Game.ToLogin, "type Input_Account abc", "type Input_Password 12345",
                "type Input_ConfirmPassword 12345", "click RegisterArea/Button_Register", "wait 1", "show");
            Assert.Contains("Label_Content: 邮箱格式不正确", refused);
            // A bad email is refused before any register request is sent.
            Assert.DoesNotContain("Passport_Regist", game.ServerLog);

            // The second Play starts again from the login screen on the same Game, so the log it
            // checks now holds both runs.
            string shown = game.Play(Game.ToLogin, "type Input_Account zy@sg.com", "type Input_Password 12345",
                "type Input_ConfirmPassword 12345", "click RegisterArea/Button_Register", "wait 3", "show");
            // The register request is matched by its arguments only. A login with the same email
            // follows, and Player_Info then carries KEY2.
            Assert.Contains("_email=zy@sg.com, _password=12345", game.ServerLog);
            Assert.Contains("SOAP Passport_LoginUseEmail(_email=zy@sg.com, _password=12345", game.ServerLog);
            Assert.Contains("SOAP Player_Info(_loginKey=KEY2)", game.ServerLog);
            Assert.Contains("MainCityDynamic", shown);
        }
    }

    [Fact]
    public void RegisterRefusesPasswordsThatDiffer()
    {
        using (Game game = new Game())
        {
            string refused = game.Play(Game.ToLogin, "type Input_Account zy@sg.com", "type Input_Password 12345",
                "type Input_ConfirmPassword 54321", "click RegisterArea/Button_Register", "wait 1", "show");
            Assert.Contains("Label_Content: 两次输入的密码不一致", refused);
        }
    }

    [Fact]
    public void AChosenServerBecomesTheOneLoggedInto()
    {
        using (Game game = new Game())
        {
            // Overrides the server list reply with two servers. The asserts show that
            // Item_Server01 picks the second entry, 赤壁.
            game.Reply("serverlist.ashx?op=list&version=1", "<Servers>"
                + "<S><C>1</C><H>127.0.0.1</H><N>桃园</N><P>18080</P><T>1</T><R>1</R><I>1</I><K></K><U></U></S>"
                + "<S><C>2</C><H>localhost</H><N>赤壁</N><P>18080</P><T>2</T><R>2</R><I>0</I><K></K><U></U></S></Servers>");
            string shown = game.Play(Game.ToLogin, "click Panel_QuickLogin/Button_SelectServer", "wait 1",
                "click Item_Server01", "show", "click Btn_Sure", "wait 1", "show", "click Button_QuickGame", "wait 2");
            // The chosen item is highlighted in the list and its name moves to the login panel.
            // The quick game then logs in.
            Assert.Contains("Label_Name: [ff9a00]赤壁", shown);
            Assert.Contains("Label_ServerName: 赤壁", shown);
            Assert.Contains("SOAP Player_Info(_loginKey=KEY1)", game.ServerLog);
        }
    }

    [Fact]
    public void TheServerListOpensAgainAndTheSecondChoiceIsUsed()
    {
        using (Game game = new Game())
        {
            game.Reply("serverlist.ashx?op=list&version=1", "<Servers>"
                + "<S><C>1</C><H>127.0.0.1</H><N>桃园</N><P>18080</P><T>1</T><R>1</R><I>1</I><K></K><U></U></S>"
                + "<S><C>2</C><H>localhost</H><N>赤壁</N><P>18080</P><T>2</T><R>2</R><I>0</I><K></K><U></U></S>"
                + "<S><C>3</C><H>localhost</H><N>官渡</N><P>18080</P><T>3</T><R>3</R><I>0</I><K></K><U></U></S></Servers>");
            string shown = game.Play(Game.ToLogin, "click Panel_QuickLogin/Button_SelectServer", "wait 1", "click Item_Server01",
                "click Btn_Sure", "wait 1", "click Panel_QuickLogin/Button_SelectServer", "wait 1", "show", "click Item_Server02",
                "click Btn_Sure", "wait 1", "show");
            // LastIndexOf skips the first opening of the list, so this checks that the reopened
            // list still highlights the earlier choice.
            string again = shown.Substring(shown.LastIndexOf("clicked Panel_QuickLogin/Button_SelectServer"));
            Assert.Contains("Label_Name: [ff9a00]赤壁[-]", again);
            // From the last confirm on, the new choice 官渡 must show and the server grid must be
            // closed.
            string closed = shown.Substring(shown.LastIndexOf("clicked Btn_Sure"));
            Assert.Contains("Label_ServerName: 官渡", closed);
            Assert.DoesNotContain("Grid_ServerList", closed);
        }
    }

    [Fact]
    public void ANewPlayerNamesTheCharacterAfterTheStarter()
    {
        using (Game game = new Game())
        {
            // Turns the 21-character run of 1s in the player info reply into 0s. The asserts show
            // this sends the player to StarterStage instead of the main city.
            game.Reply("Player_Info.txt", File.ReadAllText(Path.Combine(game.Replies, "Player_Info.txt")).Replace("111111111111111111111", "000000000000000000000"));
            // Skipping the intro reaches naming. The blank name typed first is refused, Btn_Sure
            // dismisses the message, and then a real name is sent.
            string named = game.Play(Game.ToMainCity, "show", "click Texture_Skip", "wait 1", "show",
                "type Input_Name  ", "click Button_Continue", "wait 1", "show", "click Btn_Sure", "wait 1",
                "type Input_Name 关平", "click Button_Continue", "wait 2", "show");
            Assert.Contains("StarterStage", named);
            // Input_Name already holds 赵云 before anything is typed.
            Assert.Contains("Input_Name [赵云]", named);
            Assert.Contains("Label_Content: 名字不能为空", named);
            Assert.Contains("SOAP Player_Nickname(_loginKey=KEY1, _nickname=关平, _sex=male, _invitePassport=)", game.ServerLog);
            Assert.Contains("SOAP Player_Face(_loginKey=KEY1, _face=01010003, _frame=)", game.ServerLog);
            // The string "MainCityDynamic" is 15 characters long, so the cut ends exactly at its
            // last occurrence. If it is absent, LastIndexOf gives -1, the cut is 14 characters
            // long, and the check fails.
            Assert.EndsWith("MainCityDynamic", named.Substring(0, named.LastIndexOf("MainCityDynamic") + 15));
        }
    }

    [Fact]
    public void TheStarterStoryPlayedToItsEndReachesCharacterCreation()
    {
        using (Game game = new Game())
        {
            game.Reply("Player_Info.txt", File.ReadAllText(Path.Combine(game.Replies, "Player_Info.txt")).Replace("111111111111111111111", "000000000000000000000"));
            // The long first wait lets the starter story play before the first show. The later
            // clicks step through the scripted fight up to auto fight.
            string shown = game.Play(Game.ToMainCity, "wait 25", "show", "click Sprite_Bg", "wait 1", "show", "click Sprite_Bg", "wait 1",
                "click Sprite_Bg", "wait 3", "click EmptyObject", "wait 1", "click EmptyObject", "wait 1", "show", "click Button_Over OnClick_Over",
                "wait 2", "click EmptyObject", "wait 1", "click EmptyObject", "wait 2", "click Button_AutoFight", "wait 4", "show");
            Assert.Contains("Label_Note: 主公的第一战，请按提示操作。", shown);
            // The step goes out in the same 21-digit form, with its first and third digits set.
            Assert.Contains("SOAP Novice_Step(_loginKey=KEY1, _step=101000000000000000000)", game.ServerLog);
            Assert.Contains("Newer/FightShadeStage", shown);
            Assert.Contains("Label_Content: 黄巾贼来犯，随我出战！", shown);
            // The NewerClick prompt must appear before Button_Over is clicked.
            Assert.Contains("NewerClick", shown.Substring(0, shown.IndexOf("clicked Button_Over")));
            Assert.Contains("CharacterCreateStage", shown.Substring(shown.LastIndexOf("clicked Button_AutoFight")));
            // HostLog must hold no exception from the whole run.
            Assert.DoesNotContain("Exception", game.HostLog);
        }
    }

    [Fact]
    public void TheAccountPageShowsThePlayerAndLogsOut()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_01_System", "wait 1",
                "click Button_zhanghao Button_OnClickFunction", "wait 1", "show", "click Button_Logout Button_LogoutOnClick", "wait 2", "show");
            Assert.Contains("SOAP Passport_Status(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("AccountManage_XiaoMi", shown);
            Assert.Contains("name: 张飞", shown);
            Assert.Contains("lv: 5", shown);
            // LoginStage must appear after the last account page output, so the logout led back to
            // login.
            Assert.Contains("LoginStage", shown.Substring(shown.LastIndexOf("AccountManage_XiaoMi")));
        }
    }
}

public class AccountTests
{
    [Fact]
    public void AnAccountLogsInWithEmailAndPassword()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToLogin, "type Input_Account zy@sg.com", "type Input_Password 12345",
                "click AccountManager_Area/Button_NormalLogin", "wait 3", "show");
            Assert.Contains("SOAP Passport_LoginUseEmail(_email=zy@sg.com, _password=12345", game.ServerLog);
            Assert.Contains("MainCityDynamic", shown);
        }
    }

    [Fact]
    public void TheNicknameChangeChecksTheLengthThenPaysAndRenames()
    {
        using (Game game = new Game())
        {
            // A one-character name is refused by length. After that message is dismissed, a valid
            // name raises the cost prompt, and confirming it sends the request. The last Btn_Sure
            // dismisses the result.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Texture_HeadIcon", "wait 1",
                "click Button_ChangeNickname", "wait 1", "type Label_Nickname a", "click Btn_Sure", "wait 1", "show",
                "click Btn_Sure", "wait 1", "type Label_Nickname 关羽", "click Btn_Sure", "wait 1", "show", "click Btn_Sure", "wait 1", "show");
            Assert.Contains("Label_Content: 名字长度为2到7个字", shown);
            Assert.Contains("Label_Content: 修改昵称需要花费100元宝，是否确定？", shown);
            // _sex is empty here, whereas naming a new character sends male.
            Assert.Contains("SOAP Player_Nickname(_loginKey=KEY1, _nickname=关羽, _sex=, _invitePassport=)", game.ServerLog);
            // The new name must show on the info stage drawn last.
            Assert.Contains("Label_Name: 关羽", shown.Substring(shown.LastIndexOf("InfoStage")));
        }
    }

    [Fact]
    public void TheHeadChangeSendsTheChosenIconAndFrame()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Texture_HeadIcon", "wait 1",
                "click ChangeButton", "wait 1", "show", "click Item_PlayerHeadBorder0 Button_OnClick_Item",
                "click IconItem3 OnIconSelected", "click ChangeButton", "wait 1", "show");
            Assert.Contains("IconItem3", shown);
            Assert.DoesNotContain("IconItem4", shown);
            Assert.Contains("SOAP Player_Face(_loginKey=KEY1, _face=80010001, _frame=09000001)", game.ServerLog);
            Assert.Contains("Label_Content: 修改成功", shown);
        }
    }
}
