namespace PririTia
{
    internal partial class Ae8x1b3jQ
    {
    }
}
