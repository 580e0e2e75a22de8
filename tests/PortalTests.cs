/*
 * Plays the game against the in-process portal acting as its proxy. Each portal starts once and
 * keeps its users across tests, so every test signs up its own email. The tests check sign-up and
 * sign-in answers, contest and free-play modes, one score upload per game session and logout. They
 * also check the messages shown when the game's requests, or its connection check too, can't get
 * through.
 */
using System;
using Xunit;

public class PortalTests
{
    /// <summary>
    /// A full sign-up with matching passwords, returning what the last click shows.
    /// </summary>
    static String Register(Host host, String email)
    {
        return host.Do("scene NorlaRenRegister", "type usernameField " + email, "type passwordField pw", "type passwordControlField pw", "click RegisterUserHandler");
    }

    [Fact]
    public void RegisterEntersTheContestOnceAndRefusesATakenEmail()
    {
        Host host = Play.Start(Play.contestPortal.Value);
        Assert.Contains("infoText: Hi ann! You are playing in Contest Mode!", Register(host, "ann@example.org"));
        Assert.Contains("IsNewContest: True", host.Run("api IsNewContest"));
        Assert.Contains("ContestGetTitle: Spring Cup", host.Run("api ContestGetTitle"));
        Assert.Contains("UserGetName: ann", host.Run("api UserGetName"));
        Assert.Contains("IsNewContest: False", host.Do("scene NorlaRenLoader", "api IsNewContest"));
        Assert.Contains("errorText: Error Register Request", Register(host, "ann@example.org"));
        // Only the game's requests fail here while its connection check still passes, so the
        // loader reports the contest-info error. With the check cut too, it reports a connection
        // error.
        Play.Disconnect(false);
        Assert.Contains("infoText: Error retrieving contest info. You can play only in FreePlay mode", host.Run("scene NorlaRenLoader"));
        Play.Disconnect(true);
        Assert.Contains("errorText: Connection Error", host.Run("scene NorlaRenLoader"));
    }

    [Fact]
    public void SignInTakesOnlyTheRightPassword()
    {
        Register(Play.Start(Play.contestPortal.Value), "bob@example.org");
        // A new start clears the preferences, so this run is logged out and must sign in.
        Host host = Play.Start(Play.contestPortal.Value);
        host.Do("scene NorlaRenLogin", "type usernameField bob@example.org");
        Assert.Contains("errorText: Error invalid username/password", host.Do("type passwordField wrong", "click LoginHandler"));
        Assert.Contains("infoText: Hi bob! You are playing in Contest Mode!", host.Do("type passwordField pw", "click LoginHandler"));
        Assert.Contains("[menu]", host.Run("click Play"));
        Play.Disconnect(false);
        Assert.Contains("errorText: Error Login Request", host.Do("scene NorlaRenLogin", "type usernameField bob@example.org", "type passwordField pw", "click LoginHandler"));
    }

    [Fact]
    public void WithoutAContestTheGameIsInFreePlay()
    {
        // This portal has no contest settings, so the contest id it sends back is empty.
        Host host = Play.Start(Play.freePlayPortal.Value);
        Assert.Contains("infoText: Hi cid! You are playing in FreePlay Mode!", Register(host, "cid@example.org"));
        Assert.Contains("IsFreePlayMode: True", host.Run("api IsFreePlayMode"));
    }

    [Fact]
    public void ScoreUploadsOncePerGameSession()
    {
        Host host = Play.Start(Play.contestPortal.Value);
        Register(host, "dee@example.org");
        Assert.Contains("result: Score uploaded", host.Do("api StartGameSession", "api UploadScore 120"));
        Assert.Contains("ContestGetMaxScore: 120", host.Run("api ContestGetMaxScore"));
        // The portal keeps no sessions, so this refusal comes from the game itself.
        Assert.Contains("error: Invalid game session", host.Run("api UploadScore 130"));
        Play.Disconnect(false);
        Assert.Contains("error: Error uploading score", host.Do("api StartGameSession", "api UploadScore 140"));
    }

    [Fact]
    public void LogoutForgetsTheUser()
    {
        Host host = Play.Start(Play.contestPortal.Value);
        Register(host, "eve@example.org");
        Assert.Contains("infoText: You can play only in FreePlay mode", host.Run("api LogoutUser"));
    }
}
