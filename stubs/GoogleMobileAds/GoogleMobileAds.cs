// Stands in for the Google Mobile Ads SDK, of which AdConfigurator only imports the namespace GoogleMobileAds.Api.
namespace GoogleMobileAds.Api
{
	// C# knows a namespace only through a type declared in it.
	internal static class NamespaceAnchor
	{
	}
}
