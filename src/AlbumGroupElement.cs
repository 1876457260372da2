using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One album page of eight pets. A pet the player has shows its sprite and name and opens its
/// share card on tap; one not yet had shows neither.
/// </summary>
public class AlbumGroupElement : MonoBehaviour
{
    [SerializeField]
    private List<Image> ImagesDoge = new List<Image>();     // eight slots, in page order
    [SerializeField]
    private List<Text> TextsName = new List<Text>();

    private List<string> IDs = new List<string>();

    public void SetData(int page)
    {
        // Same stage as PopupAlbum counts its pages by.
        List<string> ListDogeIDInScene = TableStation.Load<DogeTable>().ListStageDogeID(SceneManager.GetActiveScene().buildIndex);
        gameObject.name = "AlbumGroupElement" + page;

        for (int i = 0; i < ImagesDoge.Count; ++i)
        {
            int idx = page * ImagesDoge.Count + i;
            // The last page may hold fewer pets; its empty slots keep an empty ID.
            IDs.Add(idx < ListDogeIDInScene.Count ? ListDogeIDInScene[idx] : string.Empty);
            EventTriggerListener.Get(ImagesDoge[i].gameObject).onClick += ClickDoge;
        }
    }

    public void RunShowHave()
    {
        for (int i = 0; i < IDs.Count; ++i)
        {
            bool isHave = IDs[i] != string.Empty && Singleton<PlayerDataSystem>.Instance.IsHaveDoge(IDs[i]);
            ImagesDoge[i].gameObject.SetActive(isHave);
            TextsName[i].gameObject.SetActive(isHave);
            if (isHave)
            {
                ImagesDoge[i].sprite = ResourceStation.LoadAsset<Sprite>(eSourceDirectory.DogeSprite, TableStation.Load<DogeTable>().Name(IDs[i]));
                TextsName[i].text = TableStation.Load<DogeTable>().LocalName(IDs[i]);
            }
        }
    }

    private void ClickDoge(GameObject gameObjectClick)
    {
        string id = IDs[ImagesDoge.FindIndex(image => image.gameObject == gameObjectClick)];
        if (id == string.Empty || !Singleton<PlayerDataSystem>.Instance.IsHaveDoge(id))
        {
            return;
        }
        SingletonMono<MusicSystem>.Instance.PlaySound(SoundName.ButtonYes);
        UIStation.Canvas<PopupShare>().Show(id);
    }
}
