/*
 * Builds one combined Spine atlas and texture for an avatar out of several per-part atlases, then
 * parses a skeleton JSON against that atlas. Init creates the shared material, the blank combined
 * texture and the empty atlas. CombineAsset then pastes each part's texture into that part's fixed
 * rectangle and reuses the parts' pages and regions with shifted positions and new UVs, letting
 * later parts replace regions with the same name. GetSkeletonData and ResetSkeletonData read
 * skeletonJSON with that atlas, cache the SkeletonData and build an AnimationStateData with the
 * configured mixes. The calls are meant to run in the order Init, CombineAsset, then the skeleton
 * getters.
 */
using UnityEngine;
using System;
using System.IO;
using Spine;

public class AvatarSkeletonDataAsset : ScriptableObject {
    /// <summary>
    /// Slot position matters: each index i is cast to AvatarPart to choose the part's rectangle,
    /// and slot 0 is merged as the body, unconditionally.
    /// </summary>
    public AtlasAsset[] partAtlasAsset;
    public Atlas m_atlas;
    public Material material;
    /// <summary>
    /// Combined texture that every part's pixels are copied into. It is created at the maximum
    /// avatar size in Init and becomes material's main texture at the end of CombineAsset.
    /// </summary>
    Texture2D textrue;
    public TextAsset skeletonJSON;
    public string[] fromAnimation;
    public string[] toAnimation;
    /// <summary>
    /// fromAnimation, toAnimation and duration are parallel arrays read at the same index, with
    /// fromAnimation's length driving the loop.
    /// </summary>
    public float[] duration;
    public float defaultMix;

    /// <summary>
    /// Passed to SkeletonJson.Scale before each parse, so it only takes effect on the next build of
    /// the skeleton data.
    /// </summary>
    public float scale = 1;

    /// <summary>
    /// Cached parse result; GetSkeletonData returns it while it is non-null, and Reset clears it.
    /// </summary>
    private SkeletonData skeletonData;
    private AnimationStateData stateData;

    /// <summary>
    /// 实例化材质纹理
    /// </summary>
    public void Init()
    {
        // The one material shared by every page of the combined atlas.
        material = new Material(Resources.Load("Shaders/Skeleton", typeof(Shader)) as Shader);

        textrue = new Texture2D((int)AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x, (int)AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y);
        // Starts empty; CombineAsset fills its pages and regions, and GetSkeletonData refuses to
        // parse while it has no pages.
        m_atlas = new Atlas();
    }
    /// <summary>
    /// 拼接
    /// </summary>
    public void CombineAsset()
    {
        // An empty array logs and returns before anything is built, so m_atlas stays without
        // pages.
        if (partAtlasAsset.Length <= 0)
        {
            Debug.LogError("组装件不为空",this);
            return;
        }
        for(int i=0;i<partAtlasAsset.Length;i++)
            if(partAtlasAsset[i]!=null)
            {
                // Called on every non-null part first, so that each part's mAtlas can be read in
                // the loops below.
                partAtlasAsset[i].GetAtlas();
            }

        for(int j=0;j<partAtlasAsset.Length;j++)
            if(partAtlasAsset[j]!=null)
            {
                // The part's own first page object is reused, not copied, so the edits below
                // also change that part's atlas.
                AtlasPage page = partAtlasAsset[j].mAtlas.mPages[0];
                page.rendererObject = material;
                page.width = (int)AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                page.height = (int)AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                // Pages are added in slot order, so page 0 of the combined atlas is the first
                // non-null part's page.
                m_atlas.mPages.Add(page);
            }
        #region 拼贴图片
        Material tmpMat = null;
        Texture2D tmptexture = null;
        for (int i = 0; i < partAtlasAsset.Length; i++)
        {
            if (partAtlasAsset[i] != null)
            {
                // The enum cast means the rectangle depends only on the array slot, not on
                // anything stored in the asset.
                Rect partRect = GetPartTexRect((AvatarPart)i);
                tmpMat = partAtlasAsset[i].materials[0];
                tmptexture = tmpMat.mainTexture as Texture2D;
                if (tmptexture == null)
                {
                    Debug.LogError("材质图片为空");
                    // Returning here leaves the pages already added to m_atlas and skips all
                    // region remapping, so the atlas is only partly built.
                    return;
                }
                Color[] tmpdata = tmptexture.GetPixels();
                // Prints once, on the first pixel whose red channel is non-zero, and has no effect
                // on the copy.
                foreach (Color color in tmpdata)
                    if (color.r != .0f)
                    {
                        MonoBehaviour.print("have color data");
                        break;
                    }
                // Unity counts pixel rows from the bottom while the part rectangles count from the
                // top. For example, with a target 1024 high, a rect at y 0 and a part texture 256
                // high, rows start at 768, so the part sits at the top.
                int y = (int)(AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y - partRect.y - tmptexture.height);
                textrue.SetPixels((int)partRect.x, y, tmptexture.width, tmptexture.height, tmpdata);
                // Apply uploads the pixels set so far; it runs once per part.
                textrue.Apply();
                    byte[] bytes = textrue.EncodeToPNG();
                    // Overwrites the same file under Application.dataPath after each part, so it
                    // ends up holding the final combined texture.
                    File.WriteAllBytes(Application.dataPath + "/sdf.png", bytes); 
            }
        }
        #endregion
        


        material.mainTexture = textrue;
        // This needs at least one page to have been added above, otherwise indexing page 0 throws.
        m_atlas.mPages[0].rendererObject = material;
        #region 配置图片坐标
        int index = -1;
        int newx;
        int newy;
        for(int i=0;i<partAtlasAsset.Length;i++)
        {
            if(partAtlasAsset[i]!=null)
            {
                if(i==0)//合并身体
                {
                    Rect partRect = GetPartTexRect((AvatarPart)i);
                    // Body regions move by the rect offset in pixels, and their UVs cover their
                    // own rectangle, as the other parts' do.
                    for(int r=0;r<partAtlasAsset[i].mAtlas.mRegions.Count;r++)
                    {
                        // The region keeps its position inside the part and is shifted by the
                        // part's rectangle. For example, a region at x 10 in a part whose rect
                        // starts at x 256 gets newx 266, and u becomes 266 divided by the combined
                        // width.
                        newx = (partAtlasAsset[i].mAtlas.mRegions[r].x + (int)partRect.x);
                        newy = (partAtlasAsset[i].mAtlas.mRegions[r].y + (int)partRect.y);
                        partAtlasAsset[i].mAtlas.mRegions[r].u = newx / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                        partAtlasAsset[i].mAtlas.mRegions[r].v = newy / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                        // A rotated region is stored on its side, so its width and height are
                        // swapped when the far corner (u2, v2) is computed.
                        if (partAtlasAsset[i].mAtlas.mRegions[r].rotate)
                        {
                            partAtlasAsset[i].mAtlas.mRegions[r].u2 = (newx + partAtlasAsset[i].mAtlas.mRegions[r].height) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                            partAtlasAsset[i].mAtlas.mRegions[r].v2 = (newy + partAtlasAsset[i].mAtlas.mRegions[r].width) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                        }
                        else
                        {
                            partAtlasAsset[i].mAtlas.mRegions[r].u2 = (newx + partAtlasAsset[i].mAtlas.mRegions[r].width) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                            partAtlasAsset[i].mAtlas.mRegions[r].v2 = (newy + partAtlasAsset[i].mAtlas.mRegions[r].height) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                        }
                        partAtlasAsset[i].mAtlas.mRegions[r].x = newx;
                        partAtlasAsset[i].mAtlas.mRegions[r].y = newy;
                        // Body regions are added without any name check, so they form the base set
                        // that later parts can replace.
                        m_atlas.mRegions.Add(partAtlasAsset[i].mAtlas.mRegions[r]);
                    }
                }
                else
                {
                   
                    for(int j=0;j<partAtlasAsset[i].mAtlas.mRegions.Count;j++)
                    {
                        {
                            index = -1;
                            // Linear search by name across every region merged so far, so a later
                            // part's region replaces a same-named one from an earlier part rather
                            // than being added twice.
                            for (int r = 0; r < m_atlas.mRegions.Count; r++)
                            {
                                if (partAtlasAsset[i].mAtlas.mRegions[j].name == m_atlas.mRegions[r].name)
                                {
                                    // The part's region object replaces the entry in place and is
                                    // then shifted, so the list keeps its position and the part's
                                    // own region is changed as well.
                                    m_atlas.mRegions[r] = partAtlasAsset[i].mAtlas.mRegions[j];
                                    Rect partRect = GetPartTexRect((AvatarPart)i);
                                    newx = (m_atlas.mRegions[r].x + (int)partRect.x);
                                    newy = (m_atlas.mRegions[r].y + (int)partRect.y);
                                    m_atlas.mRegions[r].u = newx / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                                    m_atlas.mRegions[r].v = newy / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                                    if (m_atlas.mRegions[r].rotate)
                                    {
                                        m_atlas.mRegions[r].u2 = (newx + m_atlas.mRegions[r].height) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                                        m_atlas.mRegions[r].v2 = (newy + m_atlas.mRegions[r].width) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                                    }
                                    else
                                    {
                                        m_atlas.mRegions[r].u2 = (newx + m_atlas.mRegions[r].width) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                                        m_atlas.mRegions[r].v2 = (newy + m_atlas.mRegions[r].height) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                                    }
                                    m_atlas.mRegions[r].x = newx;
                                    m_atlas.mRegions[r].y = newy;
                                    index = r;
                                    break;
                                }
                            }
                            // No region has this name yet, so the region is shifted in the same
                            // way and added at the end.
                            if (index == -1)
                            {
                                Rect partRect = GetPartTexRect((AvatarPart)i);
                                newx = (partAtlasAsset[i].mAtlas.mRegions[j].x + (int)partRect.x);
                                newy = (partAtlasAsset[i].mAtlas.mRegions[j].y + (int)partRect.y);
                                partAtlasAsset[i].mAtlas.mRegions[j].u = newx / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                                partAtlasAsset[i].mAtlas.mRegions[j].v = newy / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                                if (partAtlasAsset[i].mAtlas.mRegions[j].rotate)
                                {
                                    partAtlasAsset[i].mAtlas.mRegions[j].u2 = (newx + partAtlasAsset[i].mAtlas.mRegions[j].height) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                                    partAtlasAsset[i].mAtlas.mRegions[j].v2 = (newy + partAtlasAsset[i].mAtlas.mRegions[j].width) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                                }
                                else
                                {
                                    partAtlasAsset[i].mAtlas.mRegions[j].u2 = (newx + partAtlasAsset[i].mAtlas.mRegions[j].width) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.x;
                                    partAtlasAsset[i].mAtlas.mRegions[j].v2 = (newy + partAtlasAsset[i].mAtlas.mRegions[j].height) / AvatarConstant.MAX_AVATAR_TEXTURE_SIZE.y;
                                }
                                partAtlasAsset[i].mAtlas.mRegions[j].x = newx;
                                partAtlasAsset[i].mAtlas.mRegions[j].y = newy;
                                m_atlas.mRegions.Add(partAtlasAsset[i].mAtlas.mRegions[j]);
                            }
                            index = -1;

                        }
                    }
                }
            }
        }

        #endregion
    }
    /// <summary>
    /// 清理纹理
    /// </summary>
    public void CleanTexture()
    {

    }

    /// <summary>
    /// Clears only the cached skeleton and state data; m_atlas and the combined texture stay as
    /// they are, so the next GetSkeletonData call parses again.
    /// </summary>
    public void Reset()
    {
        skeletonData = null;
        stateData = null;
    }
    /// <summary>
    /// 获取纹理位置
    /// </summary>
    public Rect GetPartTexRect(AvatarPart part)
     {
         // Values not listed here fall back to RECT_UNKOWN.
         switch (part)
         {
             case AvatarPart.AVATAR_PATH_BODY:
                 return AvatarConstant.RECT_MAIN_BODY;
             case AvatarPart.AVATAR_PATH_HEAD:
                return AvatarConstant.RECT_HEAD;
             case AvatarPart.AVATAR_PATH_CHEST:  
                return AvatarConstant.RECT_CHEST;
            case AvatarPart.AVATAR_PATH_BACK:
                return AvatarConstant.RECT_BACK;
            case AvatarPart.AVATAR_PATH_SHOULDER:
                return AvatarConstant.RECT_SHOULDER;
            case AvatarPart.AVATAR_PATH_HAND:
                return AvatarConstant.RECT_HAND;
            case AvatarPart.AVATAR_PATH_LEG:
                return AvatarConstant.RECT_LEG;
            case AvatarPart.AVATAR_PATH_FOOT:
                return AvatarConstant.RECT_FOOT;
            case AvatarPart.AVATAR_PATH_WEAPON:
                return AvatarConstant.RECT_WEAPON;
            default:
                return AvatarConstant.RECT_UNKOWN;
         }

     }

    public void GetRegionData(ref AtlasRegion region,AvatarPart part)
    {}
    /// <summary>
    /// 获取自定义骨骼信息
    /// </summary>
    public SkeletonData GetSkeletonData(bool quiet)
    {
        // Only slot 0 is checked here; other null parts are allowed.
        if (partAtlasAsset[0] == null)
        {
            if (!quiet) Debug.LogError("Atlas not set for SkeletonData asset: " + name, this);
            Reset();
            return null;
        }
        if (skeletonJSON == null)
        {
            if (!quiet) Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name, this);
            Reset();
            return null;
        }
        // With no pages the parse is not attempted, which is why CombineAsset has to run first.
        if (m_atlas == null || m_atlas.mPages.Count == 0)
        {
            Reset();
            return null;
        }

        // The checks above still run on every call, so clearing a required input returns null and
        // drops the cache even when data was already parsed.
        if (skeletonData != null) return skeletonData;

        // Spine resolves attachment names against this atlas, so the region names merged in
        // CombineAsset must match the names used in the skeleton JSON.
        SkeletonJson json = new SkeletonJson(m_atlas);
        json.Scale = scale;
        try
        {
            skeletonData = json.ReadSkeletonData(new StringReader(skeletonJSON.text));
        }
        catch (Exception ex)
        {
            if (!quiet)
                Debug.LogError("Error reading skeleton JSON file for SkeletonData asset: " + name + "\n" + ex.Message + "\n" + ex.StackTrace, this);
            // On a parse error nothing is assigned and Reset is not called, so skeletonData stays
            // null and the next call tries again.
            return null;
        }

        stateData = new AnimationStateData(skeletonData);
        stateData.DefaultMix = defaultMix;
        for (int i = 0, n = fromAnimation.Length; i < n; i++)
        {
            // Pairs with an empty from or to name are skipped; other pairs set a specific mix that
            // overrides DefaultMix.
            if (fromAnimation[i].Length == 0 || toAnimation[i].Length == 0) continue;
            stateData.SetMix(fromAnimation[i], toAnimation[i], duration[i]);
        }

        return skeletonData;
    }
    /// <summary>
    /// 重置骨骼信息
    /// </summary>
    public SkeletonData ResetSkeletonData(bool quiet)
    {
        // Builds the same data as GetSkeletonData but ignores the cache and always parses again,
        // for example after CombineAsset has changed the regions.
        if (partAtlasAsset[0] == null)
        {
            if (!quiet) Debug.LogError("Atlas not set for SkeletonData asset: " + name, this);
            Reset();
            return null;
        }
        if (skeletonJSON == null)
        {
            if (!quiet) Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name, this);
            Reset();
            return null;
        }

        // Unlike GetSkeletonData, only a null atlas is rejected here; an atlas with no pages still
        // goes on to be parsed.
        if (m_atlas == null)
        {
            Reset();
            return null;
        }
        SkeletonJson json = new SkeletonJson(m_atlas);
        json.Scale = scale;
        try
        {
            skeletonData = json.ReadSkeletonData(new StringReader(skeletonJSON.text));
        }
        catch (Exception ex)
        {
            if (!quiet)
                Debug.LogError("Error reading skeleton JSON file for SkeletonData asset: " + name + "\n" + ex.Message + "\n" + ex.StackTrace, this);
            // On a parse error the earlier skeletonData and stateData are kept, so callers may
            // still get the previous build from the cached getters.
            return null;
        }

        stateData = new AnimationStateData(skeletonData);
        stateData.DefaultMix = defaultMix;
        for (int i = 0, n = fromAnimation.Length; i < n; i++)
        {
            if (fromAnimation[i].Length == 0 || toAnimation[i].Length == 0) continue;
            stateData.SetMix(fromAnimation[i], toAnimation[i], duration[i]);
        }

        return skeletonData;
    }

    public AnimationStateData GetAnimationStateData()
    {
        if (stateData != null) return stateData;
        // Builds the state data as a side effect, logging any errors; the result is null if that
        // build fails.
        GetSkeletonData(false);
        return stateData;
    }
}
