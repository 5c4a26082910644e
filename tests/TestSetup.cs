using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test run goes through a proxy on this machine, so the start banner's download never leaves it
/// (the banner test points the proxy at its own local server), and the game's log stays quiet.
/// </summary>
static class TestSetup
{
    [ModuleInitializer]
    internal static void Init()
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        Debug.Echo = false;
    }
}
