// Stand-in for the ad service's banner (ads are not served here): Show only marks it shown.
public class AdBanner
{
	public bool isShown;

	public void Show() { isShown = true; }
}
