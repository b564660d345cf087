/*
 * Sizes this object's set of ball images to a configured count. It then skins each ball from the
 * PNG files in StreamingAssets/res/ball, or from the colors array when there are none, and shows
 * or hides them all according to configuration. Start does all of this, but each image file is
 * read asynchronously by Load, so the sprites appear only after Start returns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System;

public class GlobuleColorScript : MonoBehaviour {

    public float m_scale = 0;
    public float m_Xflag = 0;
    public float m_Yflag = 0;
    public Color[] colors;

    /// <summary>
    /// Target number of children; Start replaces the 15 with the configured value.
    /// </summary>
    private int m_BallNum = 15;

    private float Time;
    private float m_time;
    
    private bool istime;

    // Use this for initialization
    void Start () {
        m_BallNum = ToolReadInConfig.ReadInBallNum();
        
         int childNum = transform.childCount;
        if (m_BallNum < childNum)
        {
            for (int i = m_BallNum; i < childNum; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount later in Start still
                // counts these children.
                Destroy(transform.GetChild(i).gameObject);
            }
        }
        else if (m_BallNum > childNum)
        {
            for (int i = childNum; i < m_BallNum; i++)
            {
                // i - childNum never reaches m_BallNum, so the modulo leaves the index unchanged
                // and children are copied in order from 0. Each clone is parented at once, so with
                // 3 children and 7 balls the fourth clone copies the first clone.
                GameObject temp = Instantiate(transform.GetChild((i - childNum) % m_BallNum).gameObject);
                temp.transform.parent = transform;
                temp.transform.localScale = transform.GetChild((i - childNum) % m_BallNum).transform.localScale;
                temp.transform.localPosition = transform.GetChild((i - childNum) % m_BallNum).transform.localPosition;
                // Random.Range on ints excludes its maximum, so each axis shifts by a whole number
                // from -3 to 2.
                temp.transform.localPosition += new Vector3(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3), 0);
            }
        }

        int j = 0;
        string imgPath = Path.Combine(Application.streamingAssetsPath, "res/ball");
        string[] picPath = Directory.GetFiles(imgPath);
        if (picPath.Length >= 1)
        {
            for (int i = 0; i < picPath.Length; i++)
            {
                // Extensions are compared after ToUpper, so .png and .PNG both count.
                if (Path.GetExtension(picPath[i]).ToUpper() == ".PNG")
                {
                    StartCoroutine(Load(picPath[i], j));
                    j++;
                }
            }
        }

        // With no PNG, child i takes colors[i], so colors needs an entry for every child.
        if (j == 0)
        {
            for (int i = j; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<Image>().color = colors[i];
            }
        }
        else
        {
            // Otherwise the files are reused in order until every child has one. With 2 PNGs and 5
            // children, the first pass covers 0 and 1, the next 2 and 3, and the last 4.
            while (j < transform.childCount)
            {
                for (int i = 0; i < picPath.Length; i++)
                {
                    if (Path.GetExtension(picPath[i]).ToUpper() == ".PNG")
                    {
                        if (j < transform.childCount)
                        {
                            StartCoroutine(Load(picPath[i], j));
                        }
                        j++;
                    }
                }
            }
        }

        // Balls show only when HasBall is 1, the shader scale is exactly 1 and Head is not 3;
        // their own children are hidden either way.
        if (ToolReadInConfig.ReadInHasBall() == 1 && ToolReadInConfig.ReadInShaderScale() == 1f && ToolReadInConfig.ReadInHead() != 3)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform ball = transform.GetChild(i);
                ball.gameObject.SetActive(true);
                for (int j1 = 0; j1 < ball.childCount; j1++)
                {
                    ball.GetChild(j1).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform ball = transform.GetChild(i);
                ball.gameObject.SetActive(false);
                for (int j1 = 0; j1 < ball.childCount; j1++)
                {
                    ball.GetChild(j1).gameObject.SetActive(false);
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
    }

    System.Collections.IEnumerator Load(string path, int num)
    {
        // LoadImageIntoTexture resizes the texture to the image, so 512×512 only sets the starting
        // size.
        Texture2D tex2d = new Texture2D(512, 512); // 千万别写0 


        WWW www = new WWW("file://" + path);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            www.LoadImageIntoTexture(tex2d);
            Sprite spr = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);
            // The load finishes frames later, so the index is checked against the child count at
            // that time.
            if (num < transform.childCount)
                transform.GetChild(num).GetComponent<Image>().sprite = spr;
        }




    }
}
