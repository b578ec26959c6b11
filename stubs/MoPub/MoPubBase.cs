// Stand-in for the MoPub SDK's shared types: banner position and consent status.
public static class MoPubBase
{
    public enum AdPosition
    {
        TopCenter
    }

    public static class Consent
    {
        public enum Status
        {
            Unknown,
            Consented
        }
    }
}
