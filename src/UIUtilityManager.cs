/*
 * Static helpers that turn game ids and puzzle target types into sprites loaded from Resources or
 * into resource paths, plus a few image utilities. Item and ally icons come from the Icon path of
 * records from GameItemManager and GameSkillManager, and UI sprites come from fixed folders under
 * UI. GetPicPath builds on GetPicName, and GetShadow picks the counter shape for a target type.
 * IsSamePicture compares two textures, and GetUserSprite builds a sprite from encoded image bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using PelviRio;

public class UIUtilityManager
{
    //GetItemImage
    public static Sprite GetItemImage(int id)
    {
        // Ids of zero or below load the placeholder at "item/item_locked" instead of looking up
        // the item table.
        if (id > 0)
        {
            GameDataItem item = GameItemManager.Instance.GetItem(id);
            return Resources.Load<Sprite>(item.Icon);
        }
        else
        {
            return Resources.Load<Sprite>("item/item_locked");
        }
    }

    //characterIcon
    public static Sprite GetCharacterImage(int id)
    {
        // Character icons are the ally icons for the same id.
        return GetAllyImage(id);
    }

    //allyIcon
    public static Sprite GetAllyImage(int id)
    {
        GameDataCharacterAlly ally = GameSkillManager.Instance.LoadAlly(id);
        // The path comes from the ally record; Resources.Load returns null when nothing exists at
        // that path.
        return Resources.Load<Sprite>(ally.Icon);
    }

    //skillIcon
    public static Sprite GetSkillImage(int id)
    {
        GameDataItem item = GameItemManager.Instance.GetItem(301);
        return Resources.Load<Sprite>(item.Icon);
    }

    public static Sprite GetQuestImage(int id)
    {
        GameDataItem item = GameItemManager.Instance.GetItem(302);
        return Resources.Load<Sprite>(item.Icon);
    }

    public static Sprite GetPlayerIcon(int iconId)
    {
        return null;
    }

    public static Sprite GetUIImage(string name)
    {
        // The path is relative to a Resources folder, so the name "common/right" loads
        // "UI/common/right".
        string path = "UI/" + name;
        return Resources.Load<Sprite>(path);
    }

    public static Sprite GetUICheckImage(bool b)
    {
        // true loads the right mark and false the wrong mark, both under UI/common.
        return GetUIImage("common/" + (b ? "right" : "wrong"));
    }

    public static void SetChildrenItemImage(Transform node, List<int> ids)
    {
        // The sprites are built in the same order as ids, so the list passed on lines up with the
        // input; non-positive ids get the locked placeholder.
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < ids.Count; ++i)
        {
            sprites.Add(GetItemImage(ids[i]));
        }
        UIUtility.SetChildrenImage(node, sprites);
    }

    /// <summary>
    /// Maps a target type to a sprite name. Plain colours use the Normal sprite and Auto colours
    /// the Combo sprite; for example, AutoRed gives "PuzzleNodeComboRed". Types without a case give
    /// null.
    /// </summary>
    public static string GetPicName(GameMain.TargetType type, int targetId)
    {
        string name;
        switch (type)
        {
            case GameMain.TargetType.Blue:
                { name = "PuzzleNodeNormalBlue"; break; }
            case GameMain.TargetType.AutoBlue:
                { name = "PuzzleNodeComboBlue"; break; }
            case GameMain.TargetType.Red:
                { name = "PuzzleNodeNormalRed"; break; }
            case GameMain.TargetType.AutoRed:
                { name = "PuzzleNodeComboRed"; break;}
            case GameMain.TargetType.Yellow:
                { name = "PuzzleNodeNormalYellow"; break; }
            case GameMain.TargetType.AutoYellow:
                { name = "PuzzleNodeComboYellow"; break;}
            case GameMain.TargetType.Orange:
                { name = "PuzzleNodeNormalOrange"; break; }
            case GameMain.TargetType.AutoOrange:
                { name = "PuzzleNodeComboOrange"; break;}
            case GameMain.TargetType.Purple:
                { name = "PuzzleNodeNormalPurple"; break; }
            case GameMain.TargetType.AutoPurple:
                { name = "PuzzleNodeComboPurple"; break;}
            case GameMain.TargetType.Green:
                { name = "PuzzleNodeNormalGreen"; break; }
            case GameMain.TargetType.AutoGreen:
                { name = "PuzzleNodeComboGreen"; break;}
            case GameMain.TargetType.AutoUniversal:
                { name = "PuzzleNodeComboUniversal"; break; }
            case GameMain.TargetType.Spice:
                { name = "PuzzleNodeSpice"; break;}
            // The names for the Spice variants are one lower than the enum suffix: Spice2 gives
            // "PuzzleNodeSpice1", and so on up to Spice4 with "PuzzleNodeSpice3".
            case GameMain.TargetType.Spice2:
                { name = "PuzzleNodeSpice1"; break;}
            case GameMain.TargetType.Spice3:
                { name = "PuzzleNodeSpice2"; break;}
            case GameMain.TargetType.Spice4:
                { name = "PuzzleNodeSpice3"; break;}
            case GameMain.TargetType.Egg:
                { name = "PuzzleNodeEgg"; break; }
            case GameMain.TargetType.ColorBalloon:
                { name = "PuzzleNodeBalloonColor"; break;}
            case GameMain.TargetType.PropBlocker:
                { name = "PuzzleNodePropBlocker"; break;}
            case GameMain.TargetType.WrappedCombo:
                { name = "PuzzleNodePopToComboRed"; break;}
            case GameMain.TargetType.Cake:
                { name = "PuzzleNodeCakeTG"; break; }
            case GameMain.TargetType.Dirty:
                { name = "PuzzleObstacleDirtyTarget"; break; }
            case GameMain.TargetType.Ice:
                { name = "PuzzleNodeIce"; break; }
            case GameMain.TargetType.Chocolate:
                { name = "PuzzleNodeChocolate"; break; }
            case GameMain.TargetType.Pig:
                { name = "PuzzleNodePig"; break; }
            case GameMain.TargetType.ColoredCake:
                { name = "PuzzleNodeCakeBlue"; break; }
            case GameMain.TargetType.Calabash:
                { name = "PuzzleNodeCalabashBlue"; break; }
            case GameMain.TargetType.Mole:
                { name = "CharacterMole"; break; }
            case GameMain.TargetType.Elephant:
                { name = "CharacterElephant"; break; }
            case GameMain.TargetType.Plant:
                { name = "PuzzleNodePlant"; break; }
            case GameMain.TargetType.EggHouse:
                { name = "PuzzleNodeGenerator"; break; }
            case GameMain.TargetType.MagicBall:
                { name = "PuzzleNodeMagicBallColor"; break; }
            // This name includes a subfolder, so GetPicPath yields "Puzzle/PuzzleState/Jam".
            case GameMain.TargetType.Jam:
                { name = "PuzzleState/Jam"; break; }
            case GameMain.TargetType.ItemHV:
                { name = "PuzzleNodeItemLine1"; break; }
            case GameMain.TargetType.ItemArea:
                { name = "PuzzleNodeItemArea3"; break; }
            case GameMain.TargetType.ItemAll:
                { name = "PuzzleNodeItemAllBlue"; break; }
            case GameMain.TargetType.LockedPig:
                { name = "PuzzleNodePigLocked"; break; }
            case GameMain.TargetType.SnowMan:
                { name = "PuzzleNodeSnowMan"; break; }
            case GameMain.TargetType.TargetRocket:
                { name = "PuzzleNodeBigRocket"; break; }
            case GameMain.TargetType.Owl:
                { name = "PuzzleNodeOwl"; break; }
            case GameMain.TargetType.DropCake:
                { name = "PuzzleNodeDropCake"; break; }
            case GameMain.TargetType.Balloon:
                { name = "PuzzleNodeBalloon"; break; }
            case GameMain.TargetType.Sun:
                { name = "Sun"; break; }
            case GameMain.TargetType.Amber:
                { name = "PuzzleNodeAmber"; break; }
            case GameMain.TargetType.Airplane:
                { name = "PuzzleNodeAirplane"; break; }
            default:
                { name = null; break; }
        }
        return name;
    }

    public static string GetPicPath(GameMain.TargetType type, int targetId)
    {
        string name = GetPicName(type, targetId);
        // Unmapped types return null rather than the bare "Puzzle/" prefix.
        if(string.IsNullOrEmpty(name))
        {
            return null;
        }
        return "Puzzle/"+name;
    }

    /// <summary>
    /// The checks run in order, and any type not named falls through to Square, including types for
    /// which GetPicName returns null.
    /// </summary>
    public static PuzzleCounter.PuzzleCounterType GetShadow(GameMain.TargetType type)
    {
        if (type == GameMain.TargetType.ItemArea || type == GameMain.TargetType.Egg
            || type == GameMain.TargetType.AutoUniversal || type == GameMain.TargetType.Jam)
        {
            return PuzzleCounter.PuzzleCounterType.Round;
        }
        else if (type == GameMain.TargetType.ItemHV || type == GameMain.TargetType.Elephant
                 || type == GameMain.TargetType.Sun)
        {
            return PuzzleCounter.PuzzleCounterType.None;
        }
        else if (type == GameMain.TargetType.TargetRocket)
        {
            return PuzzleCounter.PuzzleCounterType.Rocket;
        }
        else if(
            type == GameMain.TargetType.Dirty)
        {
            return PuzzleCounter.PuzzleCounterType.Bubble;
        }
        else
        {
            return PuzzleCounter.PuzzleCounterType.Square;
        }
    }

    /// <summary>
    /// Sizes must match, and then only row 0 and column 0 are compared pixel by pixel, so
    /// equal-sized textures that differ only elsewhere count as the same. GetPixel needs both
    /// textures to be readable.
    /// </summary>
    public static bool IsSamePicture(Texture2D a, Texture2D b)
    {
        bool result = a.width == b.width && a.height == b.height;
        if(result)
        {
            for (int width = 0; width < a.width; width++)
            {
                Color color1 = a.GetPixel(width, 0);
                // Color.Equals compares the channel values exactly, with no tolerance.
                if (!color1.Equals(b.GetPixel(width, 0)))
                {
                    result = false;
                    break;
                }
            }

            for (int height = 0; height < a.height; height++)
            {
                if (!(a.GetPixel(0, height).Equals(b.GetPixel(0, height))))
                {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }

    public static Sprite GetUserSprite(List<byte> icon)
    {
        // The 240x240 size is only a starting size: LoadImage resizes the texture to the decoded
        // image, so the rect below reads the size after loading.
        Texture2D img = new Texture2D(240, 240);
        img.LoadImage(icon.ToArray());
        // The rect covers the whole texture, and the pivot Vector2.one / 2 centres the sprite.
        return Sprite.Create(
                   img,
                   new Rect(new Vector2(0, 0), new Vector2(img.width, img.height)),
                   Vector2.one / 2);
    }
}
