/*
 * Plain data holders for asset bundle loading: a load request whose IsLoaded setter notifies a
 * listener, a bundle's manifest entry with its dependency names, and a progress record for an
 * asynchronous load.
 */
using System.Collections.Generic;

public class LoadBundleType
{
    public delegate void IsLoadValueChangeEvent();
    public IsLoadValueChangeEvent onIsLoadValueChangeEvent;

    public string BundleName;
    public bool IsLoadFromStreaming;
    private bool isLoaded;
    public bool IsLoaded
    {
        get { return isLoaded; }
        set
        {
            isLoaded = value;
            // Only assigning true raises onIsLoadValueChangeEvent, and it fires again on every
            // such assignment; assigning false stores the value silently.
            if (isLoaded == false)
                return;

            if (onIsLoadValueChangeEvent != null)
                onIsLoadValueChangeEvent();
        }
    }
}

public class BundleInfo
{
    public string Name;
    public bool IsAllInOne;
    public string MD5;
    public string Size;
    public List<string> Dependencies = new List<string>();

}

public class AysnLoadBundle
{
    public object loadedObject = null;
    public bool isDone = false;
    public float progress = 0.0f;
    public bool isError = false;
}
