using UnityEngine;

public class TelbetorPromo
{
    /// <summary>
    /// Counts within one process, so the promotion is requested at most once per launch.
    /// </summary>
    private static int showCount = 0;

    /// <summary>
    /// Request Telbetor Cross promotion.
    /// Android Only.
    /// Always call at the beginning of play.
    /// </summary>
    public static void RequestTelbetorPromo()
    {
        if (0 < TelbetorPromo.showCount)
            return;

        TelbetorPromo.showCount++;

        TelbetorPromotionAndroid.Show();
    }
}


class TelbetorPromotionAndroid
{
    public static void Show() 
    {
        // Android-only Java bridge; the class must be present in the Android build.
        using (AndroidJavaClass jclass = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
        {
            jclass.CallStatic("showPromotion");
        }
        
    }
}
