/*
 * Runs the game from a fresh start and checks the asset download prompt, the login screen, error
 * prompts, the world chat round trip and the novice guide. Each test builds a Game and may delete
 * or rewrite a file under game.Replies to change what a server call answers. It then plays steps
 * and inspects the dump, the server log and the host log. The guide tests change a 21-character
 * run of 1s and 0s in the Player_Info reply to choose which guide groups count as unfinished.
 * Start and Finish split one run, so a reply can be swapped or a log line awaited while the host
 * is running.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheFirstStartDownloadsTheAssetsAndReachesTheLoginScreen()
    {
        using (Game game = new Game())
        {
            string prompt = game.Play("wait 1", "show");
            Assert.Contains("DownloadPromptStage", prompt);
            Assert.Contains("Label_Content: 首次进入需要下载2M资源，是否下载？", prompt);

            string login = game.Play("wait 1", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("LoginStage", login);
            Assert.Contains("Label_ServerName: 桃园", login);
            // The fetched bundle and the push request show that confirming the prompt started both
            // the download and the push setup.
            Assert.Contains("GET AndroidAssets/Audio/06000002.assetbundle", game.ServerLog);
            Assert.Contains("GET push", game.ServerLog);
            Assert.Contains("ConnectPushService(127.0.0.1, " + game.Port + ")", game.HostLog);
            Assert.DoesNotContain("invalid request URI", game.HostLog);
        }
    }

    [Fact]
    public void AServerCallWithNoReplyShowsTheErrorPrompt()
    {
        using (Game game = new Game())
        {
            // With its reply file deleted, Passport_Create gets no answer. The test expects the
            // error prompt to name that call.
            System.IO.File.Delete(System.IO.Path.Combine(game.Replies, "Passport_Create.txt"));
            string shown = game.Play("wait 1", "click Btn_Sure", "wait 2", "click Button_QuickGame", "wait 1", "show");
            Assert.Contains("SOAP Passport_Create(", game.ServerLog);
            Assert.Contains("Window_SystemPrompt", shown);
            Assert.Contains("Label_Content: Passport_Create", shown);
        }
    }

    [Fact]
    public void TheStageActsOnTheServersAnswer()
    {
        using (Game game = new Game())
        {
            // Rewrites the reply with KEY7 and P7. The next call must carry KEY7, which shows the
            // login key is taken from this reply and not from the KEY1 seen in the other tests.
            game.Reply("Passport_Create.txt", "1,KEY7,P7,0");
            game.Play("wait 1", "click Btn_Sure", "wait 2", "click Button_QuickGame", "wait 1");
            Assert.Contains("SOAP Player_Info(_loginKey=KEY7)", game.ServerLog);
        }
    }

    [Fact]
    public void AMissingFileOnTheAssetServerShowsTheNetworkErrorWithRetry()
    {
        using (Game game = new Game())
        {
            // Deleting mapConfig.xml makes the first asset fetch fail, so the reconnect prompt
            // appears instead of the download prompt.
            System.IO.File.Delete(System.IO.Path.Combine(game.Replies, "MapConfig", "mapConfig.xml"));
            string shown = game.Play("wait 1", "show");
            Assert.Contains("Label_Content: 网络连接异常！", shown);
            Assert.Contains("Label_Sure: 重连", shown);
            Assert.DoesNotContain("DownloadPromptStage", shown);
        }
    }
}

public class ChatTests
{
    [Fact]
    public void AWorldLineSentFromTheChatWindowComesBackFormattedInIt()
    {
        using (Game game = new Game())
        {
            System.Diagnostics.Process host = game.Start(Game.ToMainCity);
            // Waits until the server has sent the host its own world line before the chat steps
            // run.
            Assert.True(game.Logged("chat to P1: 100,0,True,,"));
            string shown = game.Finish(host, "click Button_Close", "wait 1", "click Button_Chat", "wait 1",
                "type SendInput 大家好", "click SendButton", "wait 1", "show");
            Assert.Contains("Label_Word: [FFFFFF][世界]张飞:大家好", shown);
            // "Object reference" begins the .NET null-reference message, so the host log must show
            // no such error while the reply was handled.
            Assert.DoesNotContain("Boolean", game.HostLog);
            Assert.DoesNotContain("Object reference", game.HostLog);
        }
    }
}

public class GuideTests
{
    [Fact]
    public void TheGuideGroupOfTheMainCityRunsItsStepsAndRecordsTheFinish()
    {
        using (Game game = new Game())
        {
            // Clears the next-to-last of the 21 flags, leaving one guide group unfinished. After
            // its two background clicks the game must report the string with all 21 set.
            game.Reply("Player_Info.txt", System.IO.File.ReadAllText(System.IO.Path.Combine(game.Replies, "Player_Info.txt")).Replace("111111111111111111111", "111111111111111111101"));
            string shown = game.Play(Game.ToMainCity, "show", "click Sprite_Bg", "wait 1", "show", "click Sprite_Bg", "wait 1", "show");
            Assert.Contains("Label_Content: 主公，这里便是主城。\\n各处建筑都可点开一看。", shown);
            Assert.Contains("Label_Note: 点击头像，可查看主公的信息。", shown);
            Assert.Contains("SOAP Novice_Step(_loginKey=KEY1, _step=111111111111111111111)", game.ServerLog);
            // Searches from the last background click onward, where no Newer/ stage may remain.
            string last = shown.Substring(shown.LastIndexOf("clicked Sprite_Bg"));
            Assert.DoesNotContain("Newer/", last);
        }
    }

    [Fact]
    public void TheStrengthAndArenaGroupsShowTheirShadesOnTheMainCityInTurn()
    {
        using (Game game = new Game())
        {
            // Changes the number after the escaped name from 5 to 11 in the text that both
            // Player_Info replies below are built from.
            string info = System.IO.File.ReadAllText(System.IO.Path.Combine(game.Replies, "Player_Info.txt")).Replace("1,%E5%BC%A0%E9%A3%9E,5,", "1,%E5%BC%A0%E9%A3%9E,11,");
            // Clears flags 5 and 11. The first expected Novice_Step has flag 5 set and 11 still
            // clear, and the last has every flag set.
            game.Reply("Player_Info.txt", info.Replace("111111111111111111111", "111101111101111111111"));
            System.Diagnostics.Process host = game.Start("wait 1", "click Btn_Sure", "wait 2", "click Button_QuickGame", "wait 3", "show", "wait 6", "show", "click MainCityDynamic/Anchor/Sprite_Qianghua", "wait 1", "show");
            Assert.True(game.Logged("SOAP Novice_Step(_loginKey=KEY1, _step=111111111101111111111)"));
            // The reply is swapped mid-run to match the recorded step, so later Player_Info reads
            // see flag 5 as done.
            game.Reply("Player_Info.txt", info.Replace("111111111111111111111", "111111111101111111111"));
            string shown = game.Finish(host, "click Button_Return", "wait 2", "show", "click Sprite_Mask", "wait 1");
            Assert.Contains("Label_Name: 黄巾力士", shown.Substring(shown.IndexOf("Newer/Strength1ShadeStage")));
            Assert.Contains("Label_Prompt: 点击屏幕继续", shown.Substring(shown.IndexOf("Newer/ShadeStage")));
            Assert.Contains("GameStrengthenChoose", shown.Substring(shown.IndexOf("clicked MainCityDynamic/Anchor/Sprite_Qianghua")));
            Assert.Contains("Newer/MainCityArenaShadeStage", shown.Substring(shown.IndexOf("clicked Button_Return")));
            Assert.True(game.Logged("SOAP Novice_Step(_loginKey=KEY1, _step=111111111111111111111)"));
        }
    }

    [Fact]
    public void AFinishedGuideStepDoesNotRunAgain()
    {
        using (Game game = new Game())
        {
            // With the reply files unchanged, the main city must not open Newer/LeftStage.
            string shown = game.Play(Game.ToMainCity, "show");
            Assert.DoesNotContain("Newer/LeftStage", shown);
        }
    }
}
