// Stand-in for the SocialConnector share plug-in; posts are recorded, nothing is shared.
using System.Collections.Generic;

public static class SocialConnector
{
	public enum ServiceType
	{
		TWITTER,
		FACEBOOK,
	}

	public record Post(ServiceType Service, string Message, string Url, string ImagePath);

	// Every PostMessage call, in call order.
	public static List<Post> Posts = new List<Post>();

	public static void PostMessage(ServiceType type, string message, string url, string imagePath)
	{
		Posts.Add(new Post(type, message, url, imagePath));
	}
}
