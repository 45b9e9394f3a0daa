namespace PririTia.aeConnectorGoogleBusinessProfile
{
    /// <summary>Google Business Profile accounts.</summary>
    internal class Aex9xzy : AeConnectorAccounts<Aex9xzy> { }
}
