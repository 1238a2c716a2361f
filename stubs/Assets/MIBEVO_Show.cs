// Part of the stand-in for the outside ad SDK (MIBEVO), because the real one cannot be had here.
// No ad is shown: the request is written to the log.
using UnityEngine;

public class MIBEVO_Show
{
    private static readonly MIBEVO_Show instance = new MIBEVO_Show();

    public static MIBEVO_Show Instance
    {
        get { return instance; }
    }

    public void ShowNow()
    {
        Debug.Log("MIBEVO_Show.ShowNow: an ad was asked for");
    }
}
