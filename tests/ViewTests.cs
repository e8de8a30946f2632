/*
 * Checks two views: a BusinessView built around a fresh game, and the local politics window of a
 * game run through Play. The row test gives every icon sprite a 40 x 30 size and runs the view's
 * private Start by reflection. The bar test runs the game once to get a save, edits that save,
 * runs the game again and reads its shown output.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Where a business row places its icons, and which group the politics bar starts from.
/// </summary>
public class ViewTests {
    [Fact]
    public void BothIconsArePlacedFromTheSpritesSize() {
        RuleTests.Fresh();
        // All 30 sprites are 40 x 30, so both icons are placed by the same size.
        BPGame.instance.iconSprites = new Sprite[30];
        for (int i = 0; i < 30; i++) {
            BPGame.instance.iconSprites[i] = new Sprite("icon" + i) { rect = new Rect { width = 40, height = 30 } };
        }
        BusinessView view = new GameObject("row").AddComponent<BusinessView>();
        view.box.AddComponent<Button>();
        foreach (GameObject button in new[] { view.buyButton, view.bigBuyButton }) {
            button.AddComponent<Button>();
            button.AddComponent<Image>();
        }
        view.SetModel((BusinessModel)BPModel.businesses[0]);
        typeof(BusinessView).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, null);
        // Each icon sits at (112, -92) moved by half the sprite's size, -20 in x and +15 in y.
        Assert.Equal(new Vector3(112 - 20, -92 + 15, 0), view.icon1.transform.localPosition);
        Assert.Equal(new Vector3(112 - 20, -92 + 15, 0), view.icon2.transform.localPosition);
    }

    /// <summary>
    /// Montana's second group is id 7 (convinceFactor 70); its place, 2, would be Farmers (8).
    /// </summary>
    [Fact]
    public void TheGroupBarStartsFromTheGroupFoundByItsId() {
        string folder = Play.NewFolder();
        // A first short run creates the save that is edited next.
        Play.Run(folder, "wait 0.3");
        Play.EditSave(folder, d => {
            d.currentState = 26;
            d.currentGroup = 2;
            d.groupProgress = 4;
            d.isActive = new bool[d.isActive.Length];
        });
        string output = Play.Run(folder, "call BPGame.MenuItemSelected localPolitics", "show");
        Assert.Contains("localPolitics/groupTb: Veterans", output);
        // 4 of group 7's convinceFactor 70 is about 0.057, shown as 0.06.
        Assert.Contains("localPolitics/groupBarFront [] fill 0.06", output);
    }
}
