using System;
using UnityEngine;
using UnityScript.Lang;

//Script for the Tunnel Objects that the Player flies in
[Serializable]
public class Tunnel : UnityEngine.MonoBehaviour
{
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
    public int currTheme;
    public int randomnumber;
    public GameObject blackShadeObject;
    
    public virtual void Start()
    {
        player = GameObject.Find("Player");
        gamePlay = GameObject.Find("GamePlay");
        currTheme = ((PlayerScript)player.GetComponent("PlayerScript")).currTheme;
        if(SpawnManager.mineMode)
        {
            // A section at z 0 gets no mines, which keeps the player's starting area free.
            if(((Component)this).transform.position.z != 0)
            {
                // Seven mines are placed 10 apart, starting 30 before the section's z: for a
                // section at z 65 that gives 35, 45 and so on up to 95.
                float startZ = ((( this).transform.position.z - 30));
                for (int i = 0; i < 7; i++)
                {
                    GameObject obsticle = null;
                    GameObject tempObsticle0 = GetMine();
                    obsticle = (GameObject)UnityEngine.Object.Instantiate(tempObsticle0, tempObsticle0.transform.position, tempObsticle0.transform.rotation);
                    
                    float x5 = startZ;
                    Vector3 x55 = obsticle.transform.position;
                    float x6;
                    x55.z = x6 = x5;
                    obsticle.transform.position = x55;
                    
                    // The integer Random.Range leaves out its upper bound, so x and y are whole
                    // numbers from -6 to 5.
                    int randomx = UnityEngine.Random.Range( -6,6);
                    Vector3 temp1 = obsticle.transform.position;
                    float tempxx;
                    temp1.x = tempxx = randomx;
                    obsticle.transform.position = temp1;
                    
                    int randomy = UnityEngine.Random.Range( -6,6);
                    Vector3 temp2 = obsticle.transform.position;
                    float tempyy;
                    temp2.y = tempyy = randomy;
                    obsticle.transform.position = temp2;
                    
                    // In about 1 run of 5 the mine is put right on the player's current x and y,
                    // so the player has to steer away.
                    if(UnityEngine.Random.Range(0, 5) == 1)
                    {
                        float pos1 = player.transform.position.x;
                        Vector3 xx1 = obsticle.transform.position;
                        float xx2;
                        xx1.x = xx2 = pos1;
                        obsticle.transform.position = xx1;
                        
                        float pos2 = player.transform.position.y;
                        Vector3 xx3 = obsticle.transform.position;
                        float xx4;
                        xx3.y = xx4 = pos2;
                        obsticle.transform.position = xx3;
                    }
                    
                    startZ += 10;
                    
                    obsticle.transform.parent = ((Component)this).transform;
                }
                
            }
            // Sections tagged T2TH2 are lifted by 5 on y in both modes.
            if(((Component)this).tag == "T2TH2")
            {
                float h = (( this).transform.position.y + 5);
                Vector3 hh = ((Component)this).transform.position;
                float hhh;
                hh.y = hhh = h;
                ((Component)this).transform.position = hh;
            }
        }
        else
        { 
            blackShadeObject = (GameObject)UnityEngine.Object.Instantiate(((SpawnManager)gamePlay.GetComponent("SpawnManager")).blackShadePrefabRef, new Vector3(((Component)this).transform.position.x, ((Component)this).transform.position.y, ((Component)this).transform.position.z + 32), ((Component)this).transform.rotation);
            blackShadeObject.transform.parent = ((Component)this).transform;
            GameObject obsticle = null;
            GameObject tempObsticle = GetObsticle();
            obsticle = (GameObject)UnityEngine.Object.Instantiate(tempObsticle, tempObsticle.transform.position, tempObsticle.transform.rotation);
            
            // The obstacle and the shade are both placed about 32 units into the 65-long section,
            // which is close to its middle.
            float x = (( this).transform.position.z + 32.3f);
            Vector3 xx = obsticle.transform.position;
            float xxx;
            xx.z = xxx = x;
            obsticle.transform.position = xx;
            
            if(((Component)this).tag == "T2TH2")
            {
                float h = (( this).transform.position.y + 5);
                Vector3 hh = ((Component)this).transform.position;
                float hhh;
                hh.y = hhh = h;
                ((Component)this).transform.position = hh;
            }
            
            obsticle.transform.parent = ((Component)this).transform;
            obsticle.transform.rotation = Quaternion.identity;
            // Children called "1" or "Obsticle Colliders" are skipped; every other child must have
            // an ObsticleScript component.
            foreach(Transform individual in  obsticle.transform)
            {    if((individual.name == "1") || individual.name == "Obsticle Colliders")
                {
                }
                else
                {
                    ((ObsticleScript)individual.GetComponent("ObsticleScript")).rotatedObject = false;
                }
            }
            
            // T1O1 obstacles are never rotated; any other obstacle is turned 90 degrees in 2 runs
            // out of 3.
            if(obsticle.tag == "T1O1") return;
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
            // A section is removed once it is more than 35 behind the player, and the spawn flag
            // tells SpawnManager to add a new one.
            if(((Component)this).transform.position.z < player.transform.position.z - 35)
            {
                ((PlayerScript)player.GetComponent("PlayerScript")).spawn = true;
                UnityEngine.Object.Destroy(((Component)this).gameObject);
            }
            if(blackShadeObject != null)
            {
                // The shade fades only when it is within 90 units ahead of the player, and it
                // fades faster as the player goes faster.
                if(blackShadeObject.transform.position.z - player.transform.position.z < 90)
                {
                    float an = blackShadeObject.renderer.material.color.a - (((PlayerScript)player.GetComponent("PlayerScript")).speed / 1000) * Time.deltaTime;
                    Color ano = blackShadeObject.renderer.material.color;
                    float ano1;
                    ano.a = ano1 = an;
                    blackShadeObject.renderer.material.color = ano;
                }
            }
        }
    }
    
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
            // In theme 2 the section at z 0 always gets the t3ob5 obstacle.
            if(((Component)this).transform.position.z == 0)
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
