// Stand-in for the ironSource SDK's value types: ad unit names, errors and reward placements.
public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

public class IronSourcePlacement
{
    private readonly string placementName;

    public IronSourcePlacement(string placementName)
    {
        this.placementName = placementName;
    }

    public override string ToString()
    {
        return placementName;
    }
}
