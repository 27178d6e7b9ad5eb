/*
 * Stores the chosen skin number for BallScript. Skin 1 can always be chosen, while skins 2 to 4
 * need their collected count to reach 10; otherwise the stored choice stays as it was.
 */
using UnityEngine;

public class ChooseSkin : MonoBehaviour
{
 
    public void Skin1()
    {
        SPrefs.SetInt("Skin", 1);
      
    }
    public void Skin2()
    {
        if(SPrefs.GetInt("SteamrollerSkin") >= 10)
        {
            SPrefs.SetInt("Skin", 2);
        }
        

    }
    public void Skin3()
    {
        if (SPrefs.GetInt("HurricaneSkin") >= 10)
        {
            SPrefs.SetInt("Skin", 3);
        }


    }
    public void Skin4()
    {
        if (SPrefs.GetInt("UfoSkin") >= 10)
        {
            SPrefs.SetInt("Skin", 4);
        }

    }
}
