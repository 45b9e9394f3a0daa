namespace PririTia.aeConnectorGoogleBusinessProfile
{
    /// <summary>Google Business Profile accounts.</summary>
    internal class Aex9xzy : ConnectorAccounts<Aex9xzy> { }
}
