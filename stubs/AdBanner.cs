// Stand-in for the ad service's banner (ads are not served here): Show does nothing.
public class AdBanner
{
	public void Show() { }
}
