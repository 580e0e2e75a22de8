/*
 * Plays the game's scenes through the host with its requests sent to a proxy port where nothing
 * listens, so every portal call fails. The tests check the lines reported after player actions:
 * the free-play notice, form checks, connection errors, opened links, single scripts added to an
 * empty scene, and quitting.
 */
using System;
using Xunit;

public class OfflineTests
{
    /// <summary>
    /// Each test starts from cleared preferences, with nobody logged in, and gets its own unused
    /// port.
    /// </summary>
    static Host Start()
    {
        return Play.Start(Play.FreePort());
    }

    [Fact]
    public void LoaderWithNobodyLoggedInOffersFreePlayThenPlayAsksToSignIn()
    {
        Host host = Start();
        String loader = host.Run("scene NorlaRenLoader");
        // infoPanel is a bare wired object, so it reports as shown once a script activates it.
        Assert.Contains("infoPanel: shown", loader);
        Assert.Contains("infoText: You can play only in FreePlay mode", loader);
        Assert.Contains("[NorlaRenLogin]", host.Run("click Play"));
    }

    [Fact]
    public void FormsCheckTheirFields()
    {
        Host host = Start();
        Assert.Contains("errorText: Empty fields Username/Password", host.Do("scene NorlaRenLogin", "click LoginHandler"));
        Assert.Contains("errorText: Empty fields Username/Password", host.Do("scene NorlaRenRegister", "type usernameField ann@example.org", "click RegisterUserHandler"));
        // The register scene is still loaded from the line above, so this only fills in the two
        // passwords.
        Assert.Contains("errorText: Please, check your password", host.Do("type passwordField one", "type passwordControlField two", "click RegisterUserHandler"));
    }

    [Fact]
    public void WithThePortalUnreachableSignInAndUploadSayConnectionError()
    {
        Host host = Start();
        Assert.Contains("errorText: Connection Error", host.Do("scene NorlaRenLogin", "type usernameField ann@example.org", "type passwordField pw", "click LoginHandler"));
        Assert.Contains("error: Connection Error", host.Run("api UploadScore 5"));
    }

    [Fact]
    public void StorePagesLinksAndSceneButtons()
    {
        Host host = Start();
        host.Run("scene NorlaRenLoader");
        Assert.Contains("URL opened: http://www.contest-game.example/terms", host.Run("click TermsAndConditionsClick"));
        Assert.Contains("URL opened: http://www.contest-game.example/privacy", host.Run("click PrivacyPolicyClick"));
        // The newline after the URL ensures nothing follows it; carriage returns are dropped first
        // for Windows line ends.
        Assert.Contains("URL opened: http://www.contest-game.example/\n", host.Run("click InformationsClick").Replace("\r", ""));
        host.Run("scene NorlaRenLogin");
        Assert.Contains("URL opened: https://play.google.com/store/apps/details?id=com.example.contestgame", host.Do("platform Android", "click ShowRegisterScene"));
        Assert.Contains("URL opened: https://itunes.apple.com/us/app/contest-game/id0000000000?ls=1&mt=8", host.Do("platform IPhonePlayer", "click ShowRegisterScene"));
        Assert.DoesNotContain("URL opened", host.Do("platform LinuxPlayer", "click ShowRegisterScene"));
        // The game scene holds no scripts, so only its name is reported.
        Assert.Contains("[game]", host.Run("click ShowGameScene"));
        Assert.Contains("[NorlaRenLogin]", host.Do("scene NorlaRenRegister", "click ShowLoginScene"));
    }

    [Fact]
    public void AnimateButtonGrowsThenGoesBack()
    {
        Host host = Start();
        Assert.Contains("AnimateButton: scale (1.1, 1.1, 1)", host.Do("scene menu", "add AnimateButton", "click Play"));
        Assert.Contains("AnimateButton: scale (1, 1, 1)", host.Run("wait 1"));
    }

    [Fact]
    public void AutoDestroyDestroysOrOnlyHides()
    {
        Host host = Start();
        Assert.Contains("AutoDestroy: destroyed", host.Do("scene menu", "add AutoDestroy", "wait 2"));
        // The second scene load drops the first AutoDestroy, so this one starts its two seconds
        // from zero.
        Assert.Contains("AutoDestroy: scale", host.Do("scene menu", "add AutoDestroy onlyHide=true", "wait 2"));
        Assert.Contains("AutoDestroy: hidden", host.Run("wait 1"));
    }

    [Fact]
    public void ColorBallTakesTheNthSprite()
    {
        Assert.Contains("ColorBallScript: sprite blank2", Start().Do("scene menu", "add ColorBallScript", "click SetColor 2"));
    }

    [Fact]
    public void EscapeQuits()
    {
        Host host = Start();
        Assert.DoesNotContain("quit", host.Run("scene NorlaRenLoader"));
        // The key counts for one frame, and Report prints quit once the flag is set.
        Assert.Contains("quit", host.Run("key Escape"));
    }
}
