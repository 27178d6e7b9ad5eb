/*
 * Makes a prop break when anything enters its trigger and brings it back 10 to 16 seconds later.
 * It hides the renderer, disables the collider and spawns rubble, plus a destroy effect for
 * houses. HouseRespawn then restores both, and for houses it plays a respawn effect.
 */
using UnityEngine;

public class HouseHandler : MonoBehaviour
{
    [SerializeField] GameObject destroyEffect;
    [SerializeField] GameObject rubble;
    
    [SerializeField] GameObject respawnEffect;
    BoxCollider2D myCollider;
    MeshRenderer myRenderer;

    [SerializeField] bool isHouse;
    [SerializeField] bool isTree;





    // Start is called before the first frame update
    void Start()
    {
        myCollider = GetComponent<BoxCollider2D>();
        myRenderer = GetComponent<MeshRenderer>();
       
    }



    // Houses destroyed on contact with ball
    private void OnTriggerEnter2D(Collider2D collision)
    {
        

        // The integer overload excludes 17, so the delay is a whole number of seconds from 10 to
        // 16 on scaled time.
        int randomTime = Random.Range(10, 17);
        // With the collider off no new trigger arrives, so only one respawn is pending at a time.
        myCollider.enabled = false;
        myRenderer.enabled = false;

        if (isHouse)
        {
            Instantiate(destroyEffect, new Vector3 ( this.transform.position.x, this.transform.position.y, -6.5f), Quaternion.identity);
        }    
        
        Instantiate(rubble, new Vector3(this.transform.position.x, this.transform.position.y, -3f) , Quaternion.identity);


        Invoke("HouseRespawn", randomTime);
        
    }

    //After house is destroyed - rebuild it with this method
    private void HouseRespawn()
    {
        myCollider.enabled = true;
        myRenderer.enabled = true;

        if(isHouse)
        {
            Instantiate(respawnEffect, new Vector3( this.transform.position.x, this.transform.position.y, -3f), Quaternion.identity);

        }
    }






}
