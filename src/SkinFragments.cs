/*
 * A collectible that raises saved skin progress or fragments on trigger contact. It blinks from 8
 * s and destroys itself at 10 s if nobody collects it. Any 2D trigger entry plays the pickup
 * sound, spawns colEffect at its position and writes an increment to SPrefs. Skin pickups add one
 * point of Steamroller, Hurricane or Ufo progress, and a fragment pickup adds two fragments. The
 * entering collider is not checked.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SkinFragments : MonoBehaviour {

    [SerializeField] private bool isUfo;
    [SerializeField] private bool isHurricane;
    [SerializeField] private bool isSteamroller;
    [SerializeField] private bool isFragment;

    /// <summary>
    /// Hold the last totals written by this pickup; each is read again from SPrefs just before
    /// writing.
    /// </summary>
    private int steamrollerSkin;
    private int hurricaneSkin;
    private int ufoSkin;
    private int extraFragments;

    [SerializeField] private GameObject colEffect = null;

    private SpriteRenderer mySprite = null;

    private void Start() {

        mySprite = GetComponent<SpriteRenderer>();

        Invoke("RemoveMe", 10);
        Invoke("StartBlinking", 8);
    }

    public void RemoveMe() {
        Destroy(gameObject);
    }

    private void StartBlinking() {
        // Same blink timing as RemoveLine: hidden on the whole seconds, shown 0.25 s later.
        InvokeRepeating("Blink", 0.0f, 0.5f);
        InvokeRepeating("Blink2", 0.25f, 0.5f);
    }

    private void Blink() {
        mySprite.enabled = false;
    }

    private void Blink2() {
        mySprite.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision) {

        // The checks are independent, so a pickup with several flags set pays out each of them.
        // Each adds to the stored count, so a purchase or another pickup since the spawn is kept.
        if (isSteamroller) {

            MasterAudio.PlaySoundAndForget("PickUp");

            Instantiate(colEffect, transform.position, Quaternion.identity);
            // Nothing here caps progress at 10, unlike stash purchases.
            steamrollerSkin = SPrefs.GetInt("SteamrollerSkin") + 1;
            SPrefs.SetInt("SteamrollerSkin", steamrollerSkin);

            RemoveMe();
        }

        if (isHurricane) {

            MasterAudio.PlaySoundAndForget("PickUp");

            Instantiate(colEffect, transform.position, Quaternion.identity);
            hurricaneSkin = SPrefs.GetInt("HurricaneSkin") + 1;
            SPrefs.SetInt("HurricaneSkin", hurricaneSkin);

            RemoveMe();
        }

        if (isUfo) {

            MasterAudio.PlaySoundAndForget("PickUp");

            Instantiate(colEffect, transform.position, Quaternion.identity);
            ufoSkin = SPrefs.GetInt("UfoSkin") + 1;
            SPrefs.SetInt("UfoSkin", ufoSkin);

            RemoveMe();
        }

        if (isFragment) {

            MasterAudio.PlaySoundAndForget("PickUp");

            Instantiate(colEffect, transform.position, Quaternion.identity);
            // At 2 per pickup, a 50-fragment purchase takes 25 fragment pickups.
            extraFragments = SPrefs.GetInt("ExtraFragments") + 2;
            SPrefs.SetInt("ExtraFragments", extraFragments);

            RemoveMe();
        }
    }
}
