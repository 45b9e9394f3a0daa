namespace PririTia.aeConnectorLinkedInAds
{
    /// <summary>LinkedIn Ads accounts.</summary>
    internal class Ae2xb7z8w : ConnectorAccounts<Ae2xb7z8w> { }

    /// <summary>A campaign detail row of the lookup cache (CachedDetails, AejKZX).</summary>
    internal class CampaignDetail { }
}
