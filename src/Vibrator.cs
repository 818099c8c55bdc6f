/*
 * Wraps Android's vibrator system service through JNI: the constructor gets the current activity
 * from UnityPlayer and asks it for the "vibrator" service, and each method forwards its call to
 * that object.
 */
using UnityEngine;
public class Vibrator{
   
    AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity{
        get{
            return UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    AndroidJavaObject vibrator;
    public  Vibrator(){
        if(currentActivity!=null){
            vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService","vibrator");
        }
    }
    //震动
    public void vibrate(long milliseconds){
        // Nothing vibrates while GameData.ZDOpen equals 1.
        if(GameData.ZDOpen == 1)
        {
            return;
        }
        vibrator.Call("vibrate",milliseconds);
    }
    //震动数组
    public void vibrate(long[] pattern,int repeat){
        // Pattern and repeat pass straight to Android's vibrate(long[], int); repeat -1 plays the
        // pattern once.
        vibrator.Call("vibrate",pattern,repeat);

    }
    //取消震动
    public  void cancel(){
        vibrator.Call("cancel");
    }
}
