/*
 * Shows a random banner once per install. The banner list is downloaded as text, split into
 * entries, and one image is loaded. Clicking the banner opens its site only for an absolute http
 * or https address.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartBanner : MonoBehaviour
{
    [SerializeField] private GameObject banner;
    [SerializeField] private RawImage bannerImage;

    private const string bannersURL = "http://banners.example/baners/Banners.txt";
    public string siteURL = string.Empty;

    private void Start()
    {
        int bannerShown = PlayerPrefs.GetInt("Banner");

        if (bannerShown == 0)
        {
            StartCoroutine(ILoadBanner());
        }
    }

    private IEnumerator ILoadBanner()
    {
        // The flag is set before downloading, so a failed attempt is not retried on later starts.
        PlayerPrefs.SetInt("Banner", 1);
        WWW www = new WWW(bannersURL);
        yield return www;
        // Under three bytes there is nothing to parse. The last three bytes are left out when
        // decoding.
        if (www.bytes.Length < 3)
            yield break;
        string s = System.Text.Encoding.UTF8.GetString(www.bytes,
                                                       0, www.bytes.Length - 3);
        // Entries are separated by "---". In each trimmed entry, the first line is the image
        // address and the second is the site address.
        string[] banners = s.Split(new[] { "---" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < banners.Length; i++)
        {
            banners[i] = banners[i].Trim();
        }
        // The integer form of Random.Range excludes its upper bound, so the index is always below
        // the array length.
        int bannerID = UnityEngine.Random.Range(0, banners.Length);
        string bannerURL = banners[bannerID].Split('\n')[0];
        siteURL = banners[bannerID].Split('\n')[1];
        WWW loadImage = new WWW(new Uri(bannerURL).ToString());
        yield return loadImage;
        // The banner is shown only if a texture arrives that is wider than 10 pixels.
        if (loadImage.texture != null)
            if (loadImage.texture.width > 10)
            {
                bannerImage.texture = loadImage.texture;
                banner.SetActive(true);
            }
    }

    public void CloseBanner()
    {
        banner.SetActive(false);
    }

    public void ClickBanner()
    {
        Uri siteUri;
        if (Uri.TryCreate(siteURL, UriKind.Absolute, out siteUri) &&
            (siteUri.Scheme == Uri.UriSchemeHttp || siteUri.Scheme == Uri.UriSchemeHttps))
        {
            Application.OpenURL(siteUri.AbsoluteUri);
        }
    }
}
