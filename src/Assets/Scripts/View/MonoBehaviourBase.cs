/*
 * Loads avatar images from URLs into UITextures and plays GIF avatars frame by frame.
 * LoadHeadTexture shows a bundled placeholder and, for URLs starting with "http", defers the
 * request into TempTextureHeadIconList and TempUrlList. UpdateGifFrames, run from Update, starts
 * LoadTexture for the deferred pairs once the first child object is active. LoadTexture either
 * sets a plain downloaded texture or decodes a GIF and registers it in four parallel lists that
 * must stay index-aligned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.IO;
using Gif2Textures;
using System.Collections;

public class MonoBehaviourBase : MonoBehaviour
{
    #region 加载头像相关

    /// <summary>
    /// Parallel to m_TimerList, m_CurrentDelayList and m_GifFramesList: index i in each belongs to
    /// the same GIF avatar, and LoadTexture appends to all four together.
    /// </summary>
    protected List<UITexture> CurrentTextureHeadIconList = new List<UITexture>();
    //手动重置
    protected List<float> m_TimerList = new List<float>();
    protected bool IsLoadHead = false;

    protected List<float> m_CurrentDelayList = new List<float>();

    protected List<GifFrames> m_GifFramesList = new List<GifFrames>();

    public bool m_FasterButMoreMemoryUsage = true;
    #endregion

    /// <summary>
    /// 在Update方法里顺便执行
    /// </summary>
    public virtual void UpdateGifFrames()
    {
        if (m_GifFramesList.Count > 0)
        {
            for (int i = 0; i < m_GifFramesList.Count; i++)
            {
                // The delay is subtracted rather than the timer reset, which keeps the overshoot:
                // with delay 0.1 and timer 0.13, 0.03 remains, then the next frame and its own
                // delay are stored.
                m_TimerList[i] += Time.deltaTime;
                if (m_TimerList[i] >= m_CurrentDelayList[i])
                {
                    m_TimerList[i] -= m_CurrentDelayList[i];
                    float _currentDelay = m_CurrentDelayList[i];
                    SetNextFrame(m_GifFramesList[i], CurrentTextureHeadIconList[i], out _currentDelay);
                    m_CurrentDelayList[i] = _currentDelay;
                }
            }
        }
        //临时(界面切换过了才加载头像，防止重叠现象)
        if (!IsLoadHead && TempTextureHeadIconList.Count > 0 && gameObject.transform.GetChild(0).gameObject.activeSelf == true)
        {
            // Set before the loop so the deferred batch starts only once; pairs added to the temp
            // lists after this are not started by this block.
            IsLoadHead = true;
            for (int i = 0; i < TempTextureHeadIconList.Count; i++)
            {
                StartCoroutine(LoadTexture(TempTextureHeadIconList[i], TempUrlList[i]));
            }
        }
    }

    protected List<UITexture> TempTextureHeadIconList = new List<UITexture>();
    protected List<string> TempUrlList = new List<string>();
    public IEnumerator LoadHeadTexture(UITexture _uiTexture, string _url)
    {
        // The placeholder stays when the URL is empty or lacks the "http" prefix; otherwise it
        // stays until the deferred load replaces it.
        _uiTexture.mainTexture = Resources.Load<Texture>("TextureByThirdParty/Head_01010003");
        if (string.IsNullOrEmpty(_url) || _url.IndexOf("http") != 0)
        {
            yield return true;
        }
        else
        {
            TempTextureHeadIconList.Add(_uiTexture);
            TempUrlList.Add(_url);
            yield return true;
        }
    }

    public IEnumerator LoadTexture(UITexture textureIcon, string _url)
    {
        if (string.IsNullOrEmpty(_url) || _url.IndexOf("http") != 0)
        {
            textureIcon.mainTexture = Resources.Load<Texture>("TextureByThirdParty/Head_01010003");
        }
        else
        {
            WWW _www = new WWW(_url);
            yield return _www;
            try
            {
                if (textureIcon != null)
                {
                    if (_www.error == null && _www.progress >= 1.0f)
                    {
                        // GIF data begins with the ASCII signature "GIF", so the first three bytes
                        // choose between frame decoding and a plain texture.
                        if (System.Text.Encoding.UTF8.GetString(_www.bytes, 0, 3).ToUpper() == "GIF")
                        {
                            byte[] bytes = _www.bytes;
                            MemoryStream ms = new MemoryStream(bytes);
                            GifFrames m_GifFrames = new GifFrames();
                            // On success the first frame is shown and the GIF is registered with a
                            // zero timer and that frame's delay; on failure nothing is registered
                            // and the texture is left unchanged.
                            if (m_GifFrames.Load(ms, m_FasterButMoreMemoryUsage))
                            {
                                float currentDelay = 0;
                                SetNextFrame(m_GifFrames, textureIcon, out currentDelay);
                                //设置头像的初始时间
                                m_CurrentDelayList.Add(currentDelay);
                                CurrentTextureHeadIconList.Add(textureIcon);
                                //手动重置
                                m_TimerList.Add(0f);
                                m_GifFramesList.Add(m_GifFrames);
                            }
                            else
                            {
                                m_GifFrames = null;
                            }

                        }
                        else
                        {
                            textureIcon.mainTexture = _www.texture;
                        }
                    }
                    else
                    {
                        // A download error or incomplete progress falls back to the placeholder.
                        textureIcon.mainTexture = Resources.Load<Texture>("TextureByThirdParty/Head_01010003");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while decoding or assigning also falls back to the placeholder and
                // is logged.
                textureIcon.mainTexture = Resources.Load<Texture>("TextureByThirdParty/Head_01010003");
                Debug.Log(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Advances the GIF by one frame and returns that frame's delay through currentDelay; the frame
    /// goes to this object's renderer material when there is one, and to the given UITexture when
    /// it is not null.
    /// </summary>
    protected void SetNextFrame(GifFrames m_GifFrames, UITexture texture, out float currentDelay)
    {
        Texture2D m_CurrentTexture = null;
        m_GifFrames.GetNextFrame(out m_CurrentTexture, out currentDelay);

        if (renderer != null && renderer.material != null)
        {
            renderer.material.mainTexture = m_CurrentTexture;
        }

        if (texture != null)
        {
            texture.mainTexture = m_CurrentTexture;
        }

    }

}
