/*
 * A reusable scroll-list cell shows one map's thumbnail with lock, like and completed markers, and
 * on tap either starts the map or shows a buy message. UpdateData must run first, since it stores
 * the cell data and map info that both click handlers read.
 */
using UnityEngine;
using System;
using UnityStandardAssets.ImageEffects;

public class Thumbnailcell : UIReuseScrollViewCell
{
	public NationInfoData nationInfoData;
	public CustomMeshTile thumb_mesh;
	public UISprite likeSprite;
	public UISprite lockSprite;
	public UISprite completeSprite;
	public UILabel dayLabel;

	ItemThumbCellData item;

	public override void UpdateData (IReuseCellData CellData)
	{
		// Any other cell data type casts to null, and the cell then keeps its previous contents.
		item = CellData as ItemThumbCellData;
		if(item == null)
			return;

		nationInfoData = item.nationInfoData;
		SceneSingleton<TileManager>.Instance.CreateMeshTileExternal (thumb_mesh, nationInfoData, item.Index, false, false);

		//check lock
		lockSprite.gameObject.SetActive(false);
		// A priced map stays locked until bought, but for type 2 maps the login-date check below
		// decides instead, even for unbought maps.
		if (nationInfoData.Price != 0 && !SceneSingleton<UserDataManager>.Instance.IsBuyMap (nationInfoData.Index))
		{
			lockSprite.gameObject.SetActive(true);
		}

		if (nationInfoData.MapType == 2) {
			// Shows the abbreviated month then the two-digit day, for example Mar 05 under an
			// English culture.
			dayLabel.text = string.Format("{0:MMM dd}", DateTime.Parse(nationInfoData.DateStr) );

			if(!SceneSingleton<UserDataManager>.Instance.IsLoginDate(nationInfoData.DateStr))
			{
				lockSprite.gameObject.SetActive(true);
			}
			else
			{
				lockSprite.gameObject.SetActive(false);
			}
		}

		if (SceneSingleton<UserDataManager>.Instance.IsLikeIndex (nationInfoData.Index)) {
			likeSprite.color = Color.white;


		}else
		{
			// OnClickedLikeButton reads this half-transparent black back as the not-liked state.
			likeSprite.color = new Color(0f,0f,0f,0.5f);
		}

		if (SceneSingleton<UserDataManager>.Instance.GetClearNationData (nationInfoData.Name) != null)
		{
			completeSprite.gameObject.SetActive (true);
		}else
		{
			completeSprite.gameObject.SetActive (false);
		}
	}

	public void OnClickedCell ()
	{
		// A priced map that fails its check shows the buy message and returns before click
		// tracking runs.
		if (nationInfoData.Price != 0) {
			if (nationInfoData.MapType == 2) {
				if(!SceneSingleton<UserDataManager>.Instance.IsLoginDate(nationInfoData.DateStr) )
				{
					//alert message
					SceneSingleton<WorldMapManager>.Instance.OnBuyMessage(nationInfoData);
					return;
				}else
				{
					SceneSingleton<GameManager>.Instance.StartGame (nationInfoData);
				}

			} else {
				if (!SceneSingleton<UserDataManager>.Instance.IsBuyMap (nationInfoData.Index)) {
					//alert message
					SceneSingleton<WorldMapManager>.Instance.OnBuyMessage(nationInfoData);
					return;
				} else {
					SceneSingleton<GameManager>.Instance.StartGame (nationInfoData);
				}
			}

		} else {
			SceneSingleton<GameManager>.Instance.StartGame(nationInfoData);
		}

		SceneSingleton<EventTrackingManager>.Instance.Event_Game_Click(nationInfoData.Name, item.category);
	}

	public void OnClickedLikeButton ()
	{
		// The sprite colour is the only like state this method checks, so the saved index and the
		// colour flip together.
		if (likeSprite.color == Color.white) {

			SceneSingleton<EventTrackingManager>.Instance.Event_Game_UnLike(nationInfoData.Name);
			SceneSingleton<UserDataManager>.Instance.SaveUnLikeIndex (nationInfoData.Index);
			likeSprite.color = new Color (0f, 0f, 0f, 0.5f);

		} else {

			SceneSingleton<EventTrackingManager>.Instance.Event_Game_Like(nationInfoData.Name);
			SceneSingleton<UserDataManager>.Instance.SaveLikeIndex (nationInfoData.Index);
			likeSprite.color = Color.white;

		}

		// The cell data's index is passed after the like state is saved.
		SceneSingleton<ThumbnailManager>.Instance.RefrshLikeThumbnailCell (item.Index);
	}
}
