/*
 * Checks the outside services from boot: Google Play sign-in with achievements and a kills
 * leaderboard, banner and interstitial ads by round, the downloaded start banner, and screenshots.
 * PlayRound starts a single-player round and ends it by setting gameTime near its limit. The
 * banner test sends HttpClient through a local TCP listener acting as proxy, and Serve answers on
 * a background task and logs each request line; the proxy is restored in finally. PngSize reads
 * the width and height from a PNG header to compare screenshots with the screen size.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Ads = cdi.ad.AdsMaster;

/// <summary>Google Play, ads, the start banner and screenshots, from the program's start.</summary>
public class ServicesTests
{
    static void Start()
    {
        Boot.Start();
        Engine.Run(2);
    }

    static void PlayRound()
    {
        Assert.True(Engine.Click("PlayButton"));
        Assert.True(Engine.RunUntil(() => GameController.instance.currentState == GameController.GameState.InGame, 5));
        Assert.True(Ads.BannerShown);
        // Setting 29.9 and running 4 s ends the round on time, without any fighting.
        GameController.instance.gameTime = 29.9f;
        Engine.Run(4);
        Assert.Equal(GameController.GameState.EndLevel, GameController.instance.currentState);
    }

    [Fact]
    public void GooglePlaySignsInAndRoundReportsAchievementsAndKills()
    {
        Start();
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.True(Social.localUser.authenticated);
        Assert.Empty(PlayGamesPlatform.Achievements);
        // With 9 rounds and 10 kills beforehand, this round earns the 10-rounds and kills
        // achievements along with the first-round one.
        PlayerPrefs.SetInt("Rounds", 9);
        PlayerPrefs.SetInt("Kills", 10);

        PlayRound();

        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_FIRST_ROUND", "YOUR_ACHIEVEMENT_ID_KILLS_10", "YOUR_ACHIEVEMENT_ID_ROUNDS_10" },
            PlayGamesPlatform.Achievements.Keys.OrderBy(k => k));
        // Progress 100 marks the achievement complete, and the kills leaderboard receives the
        // Kills pref.
        Assert.Equal(100, PlayGamesPlatform.Achievements["YOUR_ACHIEVEMENT_ID_FIRST_ROUND"]);
        Assert.Equal(PlayerPrefs.GetInt("Kills"), PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID_KILLS"]);
    }

    [Fact]
    public void BannerInRoundsOnlyAndInterstitialEverySecondRound()
    {
        Start();
        Assert.False(Ads.BannerShown);

        PlayRound();
        Assert.Equal(0, Ads.Interstitials);
        // AD alternates from 1 to 0: there is no interstitial after the first round and one after
        // the second.
        Assert.Equal(1, PlayerPrefs.GetInt("AD"));
        Assert.True(Engine.Click("MenuButton"));
        Engine.Run(3);
        Assert.False(Ads.BannerShown);

        PlayRound();
        Assert.Equal(1, Ads.Interstitials);
        Assert.Equal(0, PlayerPrefs.GetInt("AD"));
    }

    [Fact]
    public void StartBannerDownloadsShowsOpensSiteAndCloses()
    {
        const string site = "https://site.example/game";
        byte[] list = Encoding.UTF8.GetBytes("http://img.example/b/banner.png\n" + site + "\n---");
        byte[] image = new Texture2D(64, 32).EncodeToPNG();
        var requests = new List<string>();
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() => Serve(listener, requests, list, image));
        IWebProxy previous = HttpClient.DefaultProxy;
        // As a proxy, the listener receives requests for any host, with the full address in the
        // request line, which is what Serve logs.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        try
        {
            Start();
            var banner = (GameObject)UnityEngine.Object.FindObjectOfType<StartBanner>().Get("banner");
            // The download runs off the main thread, so steps are interleaved with 5 ms sleeps, up
            // to 600 times.
            for (int i = 0; i < 600 && !banner.activeSelf; i++)
            {
                Engine.Step();
                Thread.Sleep(5);
            }
            Assert.True(banner.activeSelf);
            // A width of 64 shows that the served PNG was loaded.
            Assert.Equal(64, banner.GetComponentInChildren<RawImage>().texture.width);
            lock (requests)
            {
                // An earlier test's download may still reach this proxy late, so repeats are not counted.
                Assert.Equal(new[] { "GET http://banners.example/baners/Banners.txt", "GET http://img.example/b/banner.png" }, requests.Distinct());
            }

            Assert.True(Engine.Click("BannerButton"));
            // The banner button opens the site from the list's second line.
            Assert.Equal(site, Application.LastOpenedURL);
            Assert.True(Engine.Click("BannerCloseButton"));
            Assert.False(banner.activeSelf);
            Assert.Empty(Debug.Errors);
        }
        finally
        {
            // The default proxy is process-wide, so it is restored even when the test fails.
            HttpClient.DefaultProxy = previous;
            listener.Stop();
        }
    }

    /// <summary>Answers each request (any request line) with the list for a .txt path, else the image.</summary>
    static void Serve(TcpListener listener, List<string> requests, byte[] list, byte[] image)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                // Stopping the listener makes AcceptTcpClient throw, which ends the loop.
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string line = reader.ReadLine() ?? "";
                // Skips the headers up to the blank line; no request body is read.
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                // The second token is the target; a line without one logs an empty target.
                string target = line.Split(' ').Length > 1 ? line.Split(' ')[1] : "";
                lock (requests)
                {
                    requests.Add(line.Split(' ')[0] + " " + target);
                }
                byte[] body = target.EndsWith(".txt") ? list : image;
                // Content-Length marks where the body ends. Disposing the client then closes the
                // connection announced by Connection: close.
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }

    [Fact]
    public void KeyGAndSaveScreenshotToFileWriteScreenSizedPngs()
    {
        Start();
        string folder = Directory.GetCurrentDirectory();
        // Files present beforehand are excluded, so exactly one new screenshot must appear.
        string[] before = Directory.GetFiles(folder, "Test*.png");
        Engine.PressKey(KeyCode.G);
        Engine.Step();
        string shot = Assert.Single(Directory.GetFiles(folder, "Test*.png").Except(before));
        string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        try
        {
            Assert.Equal((Screen.width, Screen.height), PngSize(shot));
            ScreenShoot.SaveScreenshotToFile(saved);
            Assert.Equal((Screen.width, Screen.height), PngSize(saved));
            // Saving to a file must leave the main camera's target texture unset.
            Assert.Null(Camera.main.targetTexture);
        }
        finally
        {
            File.Delete(shot);
            File.Delete(saved);
        }
    }

    static (int, int) PngSize(string path)
    {
        byte[] b = File.ReadAllBytes(path);
        // After the fixed eight-byte PNG signature comes the IHDR chunk: a 4-byte length, the type
        // at offset 12, then the big-endian width at 16 and height at 20.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, b.Take(8));
        Assert.Equal("IHDR", Encoding.ASCII.GetString(b, 12, 4));
        return (BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20)));
    }
}
