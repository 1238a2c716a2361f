/*
 * Opens store pages based on the app's bundle identifier. RateUs opens this app's own page, while
 * FreeGamesBtn opens a publisher search whose name is chosen from the identifier's prefix.
 */
using UnityEngine;

public class URLButton : MonoBehaviour
{
    string bundle;
    string companyName;

    void Awake ()
    {
        bundle = Application.bundleIdentifier;
    }

    void SetCompanyName ()
    {
        // Only the first 15 characters are compared, and shorter identifiers are compared whole;
        // an identifier that matches no case leaves companyName as it was, which is null before
        // any match.
        string com = bundle.Length >= 15 ? bundle.Substring (0, 15) : bundle;
        switch (com)
        {
            case "com.gamemaveric":
                companyName = "Northwind+Studio";
                break;
            case "com.wildanimals":
                companyName = "Contoso+Apps";
                break;
            case "com.blockygames":
                companyName = "Fabrikam+Labs";
                break;
            case "com.games3dhere":
                companyName = "Tailspin+Interactive";
                break;
            case "com.jackpotgame":
                companyName = "Litware+Mobile";
                break;
            case "com.simulatorsw":
                companyName = "Proseware+Apps";
                break;
            case "com.animalsimul":
                companyName = "Adventure+Works+Studio";
                break;

        }
    }

    public void FreeGamesBtn ()
    {
        SetCompanyName ();
        if (Debug.isDebugBuild) Debug.Log (companyName);

        Application.OpenURL ("market://search?q=pub:" + companyName);
    }
    public void RateUs ()
    {
        if (Debug.isDebugBuild) Debug.Log (bundle);

        // Uses the identifier read in Awake, so Awake must have run before RateUs is called.
        Application.OpenURL ("market://details?id=" + bundle);
    }
}
