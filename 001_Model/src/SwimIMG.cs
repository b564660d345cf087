/*
 * Loads every .jpg and .png file in the SWIMIMG folder under the data path as textures and shows
 * them on firstIMG, sized from the camera's field of view. Start launches one coroutine per file,
 * and Update waits until all of them have finished. One texture is set once; with more, ChangeIMG
 * cycles them on a timer taken from user settings.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scipts.Model;
public class SwimIMG : MonoBehaviour {

    public Transform firstIMG;
    public Transform secomdIMG;
    float width;//创建的长度
    float height;//创建的高度
    List<Texture> BGList;//加载的图片List
    int ImageIndex = 0;//加载的图片下标
    int LoadIndex = 0;//已加载完成的图片下标
    List<string> IMGPathList;//所有背景图片的路径
    private bool isFirst = true;
    // Use this for initialization
    void Start () {
        BGList = new List<Texture>();
        IMGPathList = new List<string>();
        float radfov = Camera.main.fieldOfView * .5f * Mathf.Deg2Rad;//角度转弧度
        float aspect = Camera.main.aspect;
        LoadIMG();
        // With a 60° field of view, tan(30°)≈0.577, so height≈2.31; at a 16:9 aspect, width≈4.11.
        height =  4 * Mathf.Tan(radfov);//创建高度为2倍矩形的高度
        width = height * aspect;//创建宽度
        firstIMG.localScale = new Vector3(width * 2,height * 2,1);//将创建的Image设置为摄像机成像范围大小
    }
    /// <summary>
    /// 加载所有要播放背景图片
    /// </summary>
    void LoadIMG()
    {
        string BGurl = Path.Combine(UnityEngine.Application.dataPath,"SWIMIMG");
        string[] urls = Directory.GetFiles(BGurl);//加载文件夹内所有文件
        foreach (string item in urls)
        {
            // ToUpper makes the extension check case-insensitive; other files are neither listed
            // nor counted.
            if (Path.GetExtension(item).ToUpper() == ".JPG" || Path.GetExtension(item).ToUpper() == ".PNG")
            {
                IMGPathList.Add(item);//保存每一个文件
                StartCoroutine(Load(item));//加载文件（WWW加载）
            }
        }
    }
    /// <summary>
    /// 加载文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    IEnumerator Load(string path)
    {
        WWW www = new WWW("file://" + path);
        yield return www;
        if(www != null && string.IsNullOrEmpty(www.error))
        {
            Texture texture = www.texture;//将加载的文件保存texture
            BGList.Add(texture);//加载好的文件添加到列表
        }
        // Counts failed loads too, so Update still reaches its check, but BGList can be shorter
        // than IMGPathList.
        LoadIndex++;//加载完好，加载下标++
    }
    // Update is called once per frame
    void Update () {
        // isFirst makes this branch run only once.
        if(LoadIndex == IMGPathList.Count && IMGPathList.Count > 0 && isFirst)                   //如果已经加载完了所有文件，并且加载的文件大于0
        {
            isFirst = false;
            // If every load failed, the count is 0 and control falls to the timer branch, where
            // ChangeIMG just returns.
            if (BGList.Count == 1)//加载的文件只有一张
            {
                firstIMG.GetComponent<Renderer>().material.mainTexture = BGList[ImageIndex];//设置创建的Image的material为加载好的文件
            }
            else//加载的文件有多张
            {
                InvokeRepeating("ChangeIMG",UserSettingManager.Instance.USM.ImageSpeed, UserSettingManager.Instance.USM.ImageSpeed);//每隔多少秒循环切换背景              
            } 
        }
       
    }
    void ChangeIMG()
    {
        if (BGList.Count == 0)
        {
            return;
        }
        // Wraps before indexing: with 3 textures it shows 0, 1, 2, then resets to 0.
        if(ImageIndex >= BGList.Count)//如果已经切换到最后一张，然后下标重置为0
        {
            ImageIndex = 0;
        }
        firstIMG.GetComponent<Renderer>().material.mainTexture = BGList[ImageIndex];//设置创建的Image的material为加载好的文件
        ImageIndex++;//切换完好，切换下标++
    }
}
