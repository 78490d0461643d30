using System.Globalization;
using System.IO;
using Spine;
using UnityEngine;

/// <summary>
/// The avatar combiner's caller: three small parts made in code (a body, a head whose region replaces the
/// body's of the same name, a weapon with a rotated region) combined into one texture and one atlas.
/// </summary>
public static class Avatar
{
    /// <summary>Combines the parts, reads the skeleton against the combined atlas and prints each region and the texture's size.</summary>
    public static void Combine(TextWriter output)
    {
        AvatarSkeletonDataAsset avatar = new AvatarSkeletonDataAsset();
        // The array index is the part: the weapon goes at AVATAR_PATH_WEAPON.
        avatar.partAtlasAsset = new AtlasAsset[(int)AvatarPart.AVATAR_PATH_NUM];
        avatar.partAtlasAsset[(int)AvatarPart.AVATAR_PATH_BODY] = Part(new Color(1, 0, 0, 1), 8,
            new AtlasRegion { name = "body", x = 0, y = 0, width = 8, height = 4 },
            new AtlasRegion { name = "head", x = 0, y = 4, width = 4, height = 4 });
        avatar.partAtlasAsset[(int)AvatarPart.AVATAR_PATH_HEAD] = Part(new Color(0, 1, 0, 1), 4,
            new AtlasRegion { name = "head", x = 0, y = 0, width = 4, height = 4 });
        avatar.partAtlasAsset[(int)AvatarPart.AVATAR_PATH_WEAPON] = Part(new Color(0, 0, 1, 1), 4,
            new AtlasRegion { name = "sword", x = 0, y = 0, width = 4, height = 2, rotate = true });
        avatar.skeletonJSON = new TextAsset();
        avatar.fromAnimation = new string[0];
        avatar.Init();
        avatar.CombineAsset();
        avatar.GetSkeletonData(false);
        foreach (AtlasRegion r in avatar.m_atlas.mRegions)
        {
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "region {0} {1} {2} {3} {4} {5} {6} {7}", r.name, r.x, r.y, r.u, r.v, r.u2, r.v2, r.rotate));
        }
        Texture texture = avatar.material.mainTexture;
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "texture {0}x{1}", texture.width, texture.height));
    }

    /// <summary>A part: a square texture of one colour and an atlas of the given regions on one page.</summary>
    static AtlasAsset Part(Color color, int size, params AtlasRegion[] regions)
    {
        Color[] pixels = new Color[size * size];
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = color;
        }
        Texture2D texture = new Texture2D(size, size);
        texture.SetPixels(0, 0, size, size, pixels);
        AtlasAsset part = new AtlasAsset();
        part.materials = new Material[] { new Material(null) { mainTexture = texture } };
        part.GetAtlas().mPages.Add(new AtlasPage { width = size, height = size });
        part.mAtlas.mRegions.AddRange(regions);
        return part;
    }
}
