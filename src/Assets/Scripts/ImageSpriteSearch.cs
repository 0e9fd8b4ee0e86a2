/*
 * Editor lookup tool run from the context menu: it lists scene Image components that use a given
 * sprite and collects every tk2dSprite in the scene. On Start the object renames itself to its
 * type name and is kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageSpriteSearch : MonoBehaviour {
    public string searchName;
    public Sprite searchTargetSprite;
    public List<Image> resultImages = new List<Image>();
    public List<tk2dSprite> result2dSprite = new List<tk2dSprite>();

    void Start() {
        gameObject.name = typeof(ImageSpriteSearch).ToString();
        SetDontDestroyOnLoad();
    }

    // Update is called once per frame
    void Update() {

    }

    [ContextMenu("SearchImage")]
    public void SearchImage() {
        // An assigned sprite overrides the name field, so matching by name also catches other
        // sprite assets that share that name.
        if (searchTargetSprite != null) {
            searchName = searchTargetSprite.name;
        }
        resultImages.Clear();
        List<Image> searchImages = GetImageList();

        for (int i = 0; i < searchImages.Count; i++) {
            // Images that have no sprite are also listed.
            if (searchImages[i].sprite == searchTargetSprite || searchImages[i].sprite == null || searchImages[i].sprite.name == searchName) {
                resultImages.Add(searchImages[i]);
            }
        }
    }

    public List<Image> GetImageList() {
        List<Image> list = new List<Image>();
        // FindObjectsOfType returns only active objects in the loaded scenes.
        list.AddRange(FindObjectsOfType<Image>());
        return list;
    }

    [ContextMenu("SearchTk2dSpriteSprite")]
    public void SearchTk2dSpriteSprite() {
        result2dSprite.Clear();
        List<tk2dSprite> searchImages = Get2dSpriteList();
        Debug.Log("Count : " + searchImages.Count);

        for (int i = 0; i < searchImages.Count; i++) {
            // No filter is applied here: every tk2dSprite that is found gets listed.
            result2dSprite.Add(searchImages[i]);
        }
    }

    public List<tk2dSprite> Get2dSpriteList() {
        List<tk2dSprite> list = new List<tk2dSprite>();
        list.AddRange(FindObjectsOfType<tk2dSprite>());
        return list;
    }

    [ContextMenu("SetDontDestroyOnLoad")]
    public void SetDontDestroyOnLoad() {
        DontDestroyOnLoad(gameObject);
    }
}
