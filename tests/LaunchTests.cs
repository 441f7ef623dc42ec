using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchLoadsTheCatalogueThePlayerAndTheNewTab()
    {
        using (World world = new World())
        {
            GameManager game = World.Get<GameManager>();
            Assert.Equal(7, game.eventNationInfoDataList.Count);
            Assert.Equal(5, game.onlyListInfoDataList.Count);
            Assert.Equal(3, game.GetNationInfoData("Cuba").Mine);

            Assert.Equal(5, World.Get<UserDataManager>().Star);

            ThumbnailManager menu = World.Get<ThumbnailManager>();
            Assert.True(menu.totalMapGrid.gameObject.activeInHierarchy);
            Assert.False(menu.bestMapGrid.gameObject.activeSelf);
            Assert.Equal(new Vector3(-0f, 0f, 0f), menu.pixelMineUIPanel.transform.localPosition);
            string[] shown = menu.totalMapGrid.GetComponentsInChildren<Thumbnailcell>().Select(c => c.nationInfoData.Name).ToArray();
            Assert.Equal(new[] { "Iceland", "Cuba", "Japan", "Chile", "Egypt" }, shown);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
