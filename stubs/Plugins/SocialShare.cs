// Stand-ins for the device share sheet as two Unity plug-ins reach it: SocialConnector (SocialConnector.Share) and
// Stan's Assets Android Native (AndroidSocialGate.StartShareIntent). Nothing is sent anywhere; the last share is
// recorded for hosts and tests.
namespace SocialConnector
{
    public class SocialConnector
    {
        public static int ShareCount;
        public static string LastText;
        public static string LastUrl;
        public static string LastTextureUrl;

        public static void Share(string text, string url = null, string textureUrl = null)
        {
            ShareCount++;
            LastText = text;
            LastUrl = url;
            LastTextureUrl = textureUrl;
        }

        public static void ResetForHost()
        {
            ShareCount = 0;
            LastText = null;
            LastUrl = null;
            LastTextureUrl = null;
        }
    }
}

public static class AndroidSocialGate
{
    public static int ShareCount;
    public static string LastCaption;
    public static string LastMessage;
    public static string LastSubject;

    public static void StartShareIntent(string caption, string message, string subject)
    {
        ShareCount++;
        LastCaption = caption;
        LastMessage = message;
        LastSubject = subject;
    }

    public static void ResetForHost()
    {
        ShareCount = 0;
        LastCaption = null;
        LastMessage = null;
        LastSubject = null;
    }
}
