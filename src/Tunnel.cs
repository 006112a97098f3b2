/*
 * Builds and later removes one tunnel piece. Start reads the theme from PlayerScript and the
 * static SpawnManager.mineMode. In mine mode it scatters seven mines along the tunnel; otherwise
 * it adds a black shade and one themed obstacle, which it sometimes turns 90 degrees. The shade,
 * the obstacle and the mines are parented to the tunnel, so they are destroyed along with it. Each
 * frame, Update fades the shade as the player nears. Once the player is more than 35 units past,
 * Update sets PlayerScript.spawn and destroys the tunnel, which is how SpawnManager knows to add
 * the next one.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

//Script for the Tunnel Objects that the Player flies in
[Serializable]
public class Tunnel : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Found by name in Start; Update skips all its work when the player is missing or destroyed.
    /// </summary>
    public GameObject player;
    public GameObject gamePlay;
    public int obsticleNumber;
    public GameObject t1ob0;
    public GameObject t1ob1;
    public GameObject t1ob2;
    public GameObject t1ob3;
    public GameObject t1ob4;
    public GameObject t1ob5;
    public GameObject t2ob0;
    public GameObject t2ob1;
    public GameObject t2ob2;
    public GameObject t2ob3;
    public GameObject t2ob4;
    public GameObject t3ob0;
    public GameObject t3ob1;
    public GameObject t3ob2;
    public GameObject t3ob3;
    public GameObject t3ob4;
    public GameObject t3ob5;
    public GameObject mine0;
    public GameObject mine1;
    public GameObject mine2;
    /// <summary>
    /// Copied from PlayerScript once, in Start, so a theme change affects only tunnels created
    /// after it.
    /// </summary>
    public int currTheme;
    /// <summary>
    /// Last random index drawn by GetMine or GetObsticle.
    /// </summary>
    public int randomnumber;
    public GameObject blackShadeObject;
    
    public virtual void Start()
    {
        player = GameObject.Find("Player");
        gamePlay = GameObject.Find("GamePlay");
        currTheme = ((PlayerScript)player.GetComponent("PlayerScript")).currTheme;
        if(SpawnManager.mineMode)
        {
            // Tunnels at z 0, such as the first one Restart places, get no mines.
            if(transform.position.z != 0)
            {
                // The seven mines start 30 units before the tunnel's z and are spaced 10 apart, so
                // a tunnel at z 65 gets mines at 35, 45 and so on up to 95.
                float startZ = transform.position.z - 30;
                for (int i = 0; i < 7; i++)
                {
                    GameObject mine = GetMine();
                    GameObject obsticle = (GameObject)UnityEngine.Object.Instantiate(mine, mine.transform.position, mine.transform.rotation);
                    
                    Vector3 position = obsticle.transform.position;
                    position.z = startZ;
                    obsticle.transform.position = position;
                    
                    // Int bounds exclude the maximum, so x and y are whole numbers from -6 to 5.
                    int randomx = UnityEngine.Random.Range( -6,6);
                    position = obsticle.transform.position;
                    position.x = randomx;
                    obsticle.transform.position = position;
                    
                    int randomy = UnityEngine.Random.Range( -6,6);
                    position = obsticle.transform.position;
                    position.y = randomy;
                    obsticle.transform.position = position;
                    
                    // One chance in five to move the mine onto the player's x and y as they are at
                    // this moment.
                    if(UnityEngine.Random.Range(0, 5) == 1)
                    {
                        position = obsticle.transform.position;
                        position.x = player.transform.position.x;
                        obsticle.transform.position = position;
                        
                        position = obsticle.transform.position;
                        position.y = player.transform.position.y;
                        obsticle.transform.position = position;
                    }
                    
                    startZ += 10;
                    
                    // Parenting keeps the mine's world position and ties the mine's lifetime to
                    // the tunnel.
                    obsticle.transform.parent = transform;
                }
                
            }
            // The mines are already children at this point, so lifting the tunnel by 5 raises them
            // with it.
            if(tag == "T2TH2")
            {
                Vector3 lifted = transform.position;
                lifted.y += 5;
                transform.position = lifted;
            }
        }
        else
        { 
            // The shade sits 32 units into the tunnel and, as a child, is destroyed with it.
            blackShadeObject = (GameObject)UnityEngine.Object.Instantiate(((SpawnManager)gamePlay.GetComponent("SpawnManager")).blackShadePrefabRef, new Vector3(transform.position.x, transform.position.y, transform.position.z + 32), transform.rotation);
            blackShadeObject.transform.parent = transform;
            GameObject prefab = GetObsticle();
            GameObject obsticle = (GameObject)UnityEngine.Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
            
            Vector3 position = obsticle.transform.position;
            // The obstacle keeps its prefab's x and y; only its z is set, 32.3 units into the
            // tunnel.
            position.z = transform.position.z + 32.3f;
            obsticle.transform.position = position;
            
            // In this branch the obstacle is parented only after the lift and keeps its world
            // position, so it is not raised with the tunnel.
            if(tag == "T2TH2")
            {
                Vector3 lifted = transform.position;
                lifted.y += 5;
                transform.position = lifted;
            }
            
            obsticle.transform.parent = transform;
            // Sets the world rotation to identity whatever the prefab or tunnel rotation, so the
            // random turn below starts from a known orientation.
            obsticle.transform.rotation = Quaternion.identity;
            // Every child not named "1" or "Obsticle Colliders" is expected to carry an
            // ObsticleScript. Its flag is cleared first, to match the unturned state.
            foreach(Transform individual in  obsticle.transform)
            {    if((individual.name == "1") || individual.name == "Obsticle Colliders")
                {
                }
                else
                {
                    ((ObsticleScript)individual.GetComponent("ObsticleScript")).rotatedObject = false;
                }
            }
            
            // Obstacles tagged T1O1 are never turned.
            if(obsticle.tag == "T1O1") return;
            // Two chances in three (rand 1 or 2) to turn the obstacle 90 degrees about z, with the
            // same children marked as turned.
            int rand = UnityEngine.Random.Range(0, 3);
            if(rand != 0)
            {
                foreach(Transform individual2 in obsticle.transform)
                {    if((individual2.name == "1") || individual2.name == "Obsticle Colliders")
                    {
                    }
                    else
                    {
                        ((ObsticleScript)individual2.GetComponent("ObsticleScript")).rotatedObject = true;
                    }
                }
                obsticle.transform.Rotate(new Vector3(0, 0, 90));
            }
        }
    }

    public virtual void Update()
    {
        if(player)
        {
            // Once the tunnel is more than 35 units behind the player, it requests a replacement
            // and destroys itself along with its children.
            if(transform.position.z < player.transform.position.z - 35)
            {
                ((PlayerScript)player.GetComponent("PlayerScript")).spawn = true;
                UnityEngine.Object.Destroy(gameObject);
            }
            if(blackShadeObject != null)
            {
                // Within 90 units ahead of the player, the shade's alpha drops by speed/1000 per
                // second. At speed 50 that is 0.05 a second, so faster flight clears the shade
                // sooner.
                if(blackShadeObject.transform.position.z - player.transform.position.z < 90)
                {
                    Color shade = blackShadeObject.renderer.material.color;
                    shade.a = shade.a - (((PlayerScript)player.GetComponent("PlayerScript")).speed / 1000) * Time.deltaTime;
                    blackShadeObject.renderer.material.color = shade;
                }
            }
        }
    }
    
    /// <summary>
    /// Each of the three mine prefabs is equally likely.
    /// </summary>
    public virtual GameObject GetMine()
    {
        GameObject result = null;
        randomnumber = UnityEngine.Random.Range(0, 3);
        if(randomnumber == 0)
            result = mine0;
        else if(randomnumber == 1)
            result = mine1;
        else if(randomnumber == 2)
            result = mine2;
        return result;
    }
    
    public virtual GameObject GetObsticle()
    {
        GameObject result = null;
        
        // Theme 0 draws from six obstacles and theme 1 from five, each equally likely.
        if(currTheme == 0)
        {
            randomnumber = UnityEngine.Random.Range(0, 6);
            if(randomnumber == 0)
                result = t1ob0;
            else if(randomnumber == 1)
                result = t1ob1;
            else if(randomnumber == 2)
                result = t1ob2;
            else if(randomnumber == 3)
                result = t1ob3;
            else if(randomnumber == 4)
                result = t1ob4;
            else if(randomnumber == 5)
                result = t1ob5;
        }
        else if(currTheme == 1)
        {
            randomnumber = UnityEngine.Random.Range(0, 5);
            if(randomnumber == 0)
                result = t2ob0;
            else if(randomnumber == 1)
                result = t2ob1;
            else if(randomnumber == 2)
                result = t2ob2;
            else if(randomnumber == 3)
                result = t2ob3;
            else if(randomnumber == 4)
                result = t2ob4;
        }
        else if(currTheme == 2)
        {
            // A theme-2 tunnel at z 0 always gets t3ob5. Any other theme-2 tunnel draws from t3ob0
            // to t3ob4, so it never gets t3ob5.
            if(transform.position.z == 0)
                result = t3ob5;
            else
            {
                randomnumber = UnityEngine.Random.Range(0, 5);
                if(randomnumber == 0)
                    result = t3ob0;
                else if(randomnumber == 1)
                    result = t3ob1;
                else if(randomnumber == 2)
                    result = t3ob2;
                else if(randomnumber == 3)
                    result = t3ob3;
                else if(randomnumber == 4)
                    result = t3ob4;
            }
        }
        
       return result;
    }

    public virtual void Main()
    {
    }
    
}
