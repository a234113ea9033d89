// Stand-in for the ad banner service: no banner is drawn; it only keeps whether the video banner is shown.
public class BannerManager : MonoBehaviourSingleton<BannerManager>
{
	public bool videoBannerShown = true;

	public void ShowVideoBanner(bool show)
	{
		videoBannerShown = show;
	}
}
