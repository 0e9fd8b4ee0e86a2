/*
 * Keeps the free-mode top-ten table and the best score in PlayerPrefs as "name|score" strings and
 * animates the table panel. HighScoreRecord holds one entry and uses score -1 for an empty or
 * unreadable slot. Opening the panel runs Show(int), which loads and sorts the saved records into
 * the HighScoreItem rows and schedules EndShow. If a pending index was stored with
 * SaveNewRecordIndex, EndShow flies the separate specialItem into that row while MoveDownElement
 * shifts the rows below it, then inserts and saves the record. NewModeHighScoreIndex and
 * AddModeHighScoreIndex work on currentHighScoreRecordList, which Show fills; while that list is
 * null, both return -1.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HighScoreRecord {
    public string playerName = "Player";
    /// <summary>
    /// A score of -1 marks an empty slot everywhere in this file.
    /// </summary>
    public int score = -1;
    public HighScoreRecord() { }
    public override string ToString() {
        // A name that contains '|' splits into more than two parts, and Parse then reads the
        // record back as empty.
        return playerName + "|" + score.ToString();
    }
    public static HighScoreRecord Parse(string str) {
        HighScoreRecord record = new HighScoreRecord();
        // Empty input, which is what a missing PlayerPrefs key yields here, gives an empty record
        // with score -1.
        if (str.Length < 1) {
            record.score = -1;
            return record;
        }
        string[] values = str.Split(new char[] { '|' });
        // Any part count other than two gives score -1 with the default name; int.Parse throws if
        // the second part is not an integer.
        if (values.Length != 2) {
            record.score = -1;
        }
        else {
            record.playerName = values[0];
            record.score = int.Parse(values[1]);
        }
        return record;
    }
}

public class HighScore : MonoBehaviour {
    /// <summary>
    /// Number of table slots; Show indexes items up to this count, so items needs at least ten
    /// rows.
    /// </summary>
    public static int HighScoreRrecordCount {
        get {
            return 10;
        }
    }
    public string highScoreTweenName = "HighScore";



    public List<Sprite> itemRankSprite = new List<Sprite>();

    public List<HighScoreRecord> currentHighScoreRecordList;
    public List<HighScoreItem> items = new List<HighScoreItem>();
    public GameObject itemsParent;

    /// <summary>
    /// Set in Awake, so GetInstance returns the most recently awakened HighScore, or null before
    /// any has awakened.
    /// </summary>
    private static HighScore _instance = null;
    public UnityEngine.UI.GridLayoutGroup itemParentGridLayoutGroup;
    public HighScoreItem specialItem;
    public RectTransform specialItemRectTransform;

    public RectTransform itemsGroupRectTransfrom;
    public Vector3 itemsGroupTargetZoomInScale = Vector3.one;
    public Vector3 itemsGroupTargetZoomOutScale = new Vector3(1, 0.92f, 1);
    public RectTransform closeRectTransform;
    public float elementInterval = 60;
    public float elementTweenTime = 0.5f;
    /// <summary>
    /// -1 means there is no new record to animate.
    /// </summary>
    public int specialRecordIndex = -1;
    public float showSpecialRecordDelayTime = 0.5f;
    /// <summary>
    /// Captured in Awake so that every EndShow starts the special item from the same place.
    /// </summary>
    public Vector3 specialItemStarPosition;
    public bool notTweenXPosition;
    public bool notTweenYPosition;


    public Vector3 targetSpecialPosition;
    public bool inShowState;
    public Vector3 zoomOutScale = Vector3.one;
    public Vector3 zoomIntScale = Vector3.one * 1.2f;

    public static HighScore GetInstance() {
        return _instance;
    }

    void Awake() {
        _instance = this;
        specialItemStarPosition = specialItemRectTransform.localPosition;
    }

    /// <summary>
    /// Moves each row from specialRecordIndex onward down by elementInterval and raises its
    /// targetRankId by one, so FreshRankId later gives it the next rank sprite; with index 2 and
    /// ten rows, the rows ranked 3 to 10 become 4 to 11.
    /// </summary>
    public void MoveDownElement() {
        if (specialRecordIndex >= 0 && specialRecordIndex < items.Count) {
            for (int i = specialRecordIndex; i < items.Count; i++) {
                // SetUpdate(true) runs the tween independently of the time scale, like the other
                // panel tweens here.
                items[i].transform.DOLocalMoveY(items[i].transform.localPosition.y - elementInterval, elementTweenTime).SetUpdate(true);
                items[i].targetRankId = items[i].targetRankId + 1;
            }
        }
    }

    //===== item 
    [ContextMenu("GetItems")]
    public void GetItems() {
        // Editor helper that collects the rows in sibling order, renames them and resets their
        // ranks.
        items.Clear();
        items.AddRange(itemsParent.GetComponentsInChildren<HighScoreItem>());
        items.Sort((a, b) => a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex());
        FreshItemName();
        FreshRankId();
    }
    [ContextMenu("FreshItemName")]
    public void FreshItemName() {
        for (int i = 0; i < items.Count; i++) {
            items[i].name = "Item" + (i + 1);
            // Resets each row's rank to its position, which undoes the increments made by
            // MoveDownElement.
            items[i].targetRankId = i + 1;
        }
    }
    [ContextMenu("FreshRankId")]
    public void FreshRankId() {
        // Loops over the sprite count, not the row count, so items must have at least as many rows
        // as there are sprites; the rank is clamped, so with ten sprites a row raised to rank 11
        // shows the tenth sprite.
        for (int i = 0; i < itemRankSprite.Count; i++) {
            items[i].rankId.sprite = itemRankSprite[Mathf.Clamp(items[i].targetRankId - 1, 0, itemRankSprite.Count - 1)];
            items[i].rankId.SetNativeSize();
        }
    }
    [ContextMenu("SortRandIdSprite")]
    public void SortRandIdSprite() {
        // Orders the sprites by their names read as integers; int.Parse throws on a name that is
        // not numeric.
        itemRankSprite.Sort((a, b) => int.Parse(a.name) - int.Parse(b.name));
    }

    public void LoadLevelSelect(Button evt) {
        // Dialog callback: replaces nowBoatIndex with what BoatUnlockPrices.checkLastUnlockCar
        // returns for it, then loads the levelselect scene.
        Main.GetSingle().nowBoatIndex = BoatUnlockPrices.GetInstance().checkLastUnlockCar(Main.GetSingle().nowBoatIndex);
        Loading.LoadScene("levelselect", LoadingType.Normal);
    }
    
    //===== highscore 
    [ContextMenu("Show")]
    public void Show() {
        // Until free mode is unlocked, only a dialog appears, and its button leads to level
        // select.
        if (!FreeModeControl.HasUnlockFreeMode()) {
            Dialog.ShowDialog("You need to unlock the free mode on LEVEL SELECT screen.", LoadLevelSelect);
            return;
        }
        // Clicks are ignored while the panel tween runs; otherwise each call toggles between
        // showing and hiding.
        if (UITween.GetIsTweening(highScoreTweenName)) {
            return;
        }
        if (inShowState) {
            Hide();
        }
        else {
            inShowState = true;
            Show(LoadNewRecordIndex());
            UITween.ShowTween(highScoreTweenName);
        }
    }
    /// <summary>
    /// A call with no arguments binds to the parameterless Show, so this overload runs only when an
    /// index is passed.
    /// </summary>
    public void Show(int newRecordIndex = -1) {
        gameObject.SetActive(true);
        if (itemParentGridLayoutGroup == null) {
            itemParentGridLayoutGroup = itemsParent.GetComponent<GridLayoutGroup>();
        }
        itemParentGridLayoutGroup.enabled = true;
        // The special item is hidden at zero scale until EndShow grows it.
        specialItem.transform.localScale = Vector3.zero;
        specialItem.ShowNormal();
        specialRecordIndex = newRecordIndex;
        if (specialRecordIndex != -1) {
            // Clearing the stored index makes the new-record animation play only on the first
            // opening after it was saved.
            SaveNewRecordIndex(-1);
        }
        currentHighScoreRecordList = LoadModeHighScore();
        SortHighScore(ref currentHighScoreRecordList);
        FreshItemName();
        FreshRankId();
        int i;
        // Rows past the loaded records are filled with null, which shows the empty placeholders.
        for (i = 0; i < currentHighScoreRecordList.Count && i < HighScoreRrecordCount; i++) {
            items[i].FreshItem(currentHighScoreRecordList[i]);
        }
        for (; i < HighScoreRrecordCount; i++) {
            items[i].FreshItem(null);
        }
        DOVirtual.DelayedCall(showSpecialRecordDelayTime, EndShow);
    }

    public void EndShow() {
        // Only an index inside the rows is animated; -1 does nothing here, and that includes
        // skipping the save at the end.
        if (specialRecordIndex >= 0 && specialRecordIndex < items.Count) {
            // With the grid disabled it no longer positions the rows, so the tweens in
            // MoveDownElement can move them.
            itemParentGridLayoutGroup.enabled = false;
            Debug.Log("Special Index " + specialRecordIndex);
            specialItemRectTransform.localPosition = specialItemStarPosition;
            targetSpecialPosition = items[specialRecordIndex].GetComponent<RectTransform>().position;
            // Snapping an axis to the target here leaves DOMove nothing to travel on that axis.
            if (notTweenXPosition) {
                specialItemRectTransform.position = new Vector3(targetSpecialPosition.x, specialItemRectTransform.position.y, specialItemRectTransform.position.z);
            }
            if (notTweenYPosition) {
                specialItemRectTransform.position = new Vector3(specialItemRectTransform.position.x, targetSpecialPosition.y, specialItemRectTransform.position.z);
            }
            // Timeline with elementTweenTime 0.5 and a group present (delay 0.2): the group
            // shrinks over 0 to 0.25 s; the special item grows over 0.2 to 0.45 s and then shifts
            // the rows; it flies to its row while the group regrows over 0.7 to 1.2 s; it settles
            // back with OutBack over 1.2 to 1.7 s and refreshes the rank sprites; ShowSpecial runs
            // at 1.7 s.
            float addDelayTime = 0;
            if (itemsGroupRectTransfrom != null) {
                itemsGroupRectTransfrom.DOScale(itemsGroupTargetZoomOutScale, elementTweenTime * 0.5f).SetUpdate(true);
                addDelayTime += 0.2f;
            }
            // Kills earlier tweens on the special item so that a repeated show does not stack
            // them.
            specialItemRectTransform.DOKill();
            specialItemRectTransform
               .DOScale(zoomIntScale, elementTweenTime * 0.5f)
               .SetUpdate(true)
               .SetDelay(addDelayTime)
               .OnComplete(MoveDownElement);
            specialItemRectTransform.DOMove(targetSpecialPosition, elementTweenTime).SetUpdate(true).SetDelay(elementTweenTime + addDelayTime);

            if (itemsGroupRectTransfrom != null) {
                itemsGroupRectTransfrom.DOScale(itemsGroupTargetZoomInScale, elementTweenTime).SetUpdate(true).SetDelay(elementTweenTime + addDelayTime);
            }
            specialItemRectTransform
                .DOScale(zoomOutScale, elementTweenTime)
                .SetUpdate(true)
                .SetDelay(elementTweenTime * 2 + addDelayTime)
                .SetEase(Ease.OutBack)
                .OnComplete(FreshRankId);
            DOVirtual.DelayedCall(elementTweenTime * 3 + addDelayTime, specialItem.ShowSpecial);
            // Inserts and saves specialItem.targetRecrod at once, without waiting for the tweens;
            // that record is set by FillNewHighScoreRecord.
            AddModeHighScoreIndex(specialItem.targetRecrod, specialRecordIndex);
        }
    }
    public void FillNewHighScoreRecord(HighScoreRecord newRecord, int newHighScoreIndex) {
        Debug.Log("FillNewHighScoreRecord" + newRecord.ToString() + " TargetSpecial Index " + newHighScoreIndex);
        // The displayed rank is the index plus one, and its sprite index is clamped to the
        // available rank sprites.
        specialItem.targetRankId = newHighScoreIndex + 1;
        specialItem.rankId.sprite = itemRankSprite[Mathf.Clamp(specialItem.targetRankId - 1, 0, itemRankSprite.Count - 1)];
        specialItem.rankId.SetNativeSize();
        specialItem.FreshItem(newRecord);
    }




    public void Hide() {
        inShowState = false;
        UITween.HideTween(highScoreTweenName);
    }

    public void ShakeClose() {
        // Shakes for 0.5 s, then a scale tween delayed by 0.5 s settles it back at one.
        closeRectTransform.DOShakeScale(0.5f, 0.5f, 10, 90);
        closeRectTransform.DOScale(Vector3.one, 0.1f).SetDelay(0.5f);
    }
    //=====save reocrd index
    public int LoadNewReocrdCount() {
        return PlayerPrefs.GetInt(PlayPrefKeys.newRecordCount, 0);
    }
    public void IncreaseNewReocrdCount() {
        PlayerPrefs.SetInt(PlayPrefKeys.newRecordCount, LoadNewReocrdCount() + 1);
    }
    public static int LoadNewRecordIndex() {
        // The default of -1 when unset means there is no pending new record.
        return PlayerPrefs.GetInt(PlayPrefKeys.newRecordIndex, -1);
    }

    [ContextMenu("SaveNewRecordIndex")]
    public void SaveNewRecordIndex() {
        SaveNewRecordIndex(specialRecordIndex);
    }
    public static void SaveNewRecordIndex(int targetIndex) {
        PlayerPrefs.SetInt(PlayPrefKeys.newRecordIndex, targetIndex);
    }

    //========= play pref
    public bool SaveBestScore(int targetScore) {
        // A missing best score parses as -1, so any score of -1 or more gets saved.
        HighScoreRecord bestScore = HighScoreRecord.Parse(PlayerPrefs.GetString(PlayPrefKeys.BestScore, string.Empty));
        // Only a strictly higher stored score blocks the save; an equal score overwrites it, and
        // the stored name is the default.
        if (bestScore.score > targetScore) {
            return false;
        }
        HighScoreRecord record = new HighScoreRecord();
        record.score = targetScore;
        PlayerPrefs.SetString(PlayPrefKeys.BestScore, record.ToString());
        return true;
    }
    public HighScoreRecord LoadBestScore() {
        return HighScoreRecord.Parse(PlayerPrefs.GetString(PlayPrefKeys.BestScore, string.Empty));
    }

    public HighScoreRecord CreateCurrentNewRecord(string playerName, int score) {
        return new HighScoreRecord() {
            playerName = playerName,
            score = score
        };
    }
    /// <summary>
    /// Finds the slot for a new score: the first position holding a lower score, so ties rank below
    /// existing entries; if none is lower and fewer than ten exist, the end of the list; otherwise
    /// -1. With 50, 40, 30 stored, a score of 40 gets index 2, and scores of zero or less never
    /// qualify.
    /// </summary>
    public int NewModeHighScoreIndex(int score) {
        int result = -1;
        List<HighScoreRecord> records = currentHighScoreRecordList;
        if (records == null || score <= 0) {
            return result;
        }
        // This sorts currentHighScoreRecordList itself, because records refers to the same list.
        SortHighScore(ref records);
        for (int i = 0; i < records.Count && i < HighScoreRrecordCount; i++) {
            if (records[i].score < score) {
                result = i;
                break;
            }
        }
        if (result == -1 && records.Count < HighScoreRrecordCount) {
            result = records.Count;
        }
        return result;
    }
    public int AddModeHighScoreIndex(HighScoreRecord newRecord, int newHighScoreIndex, bool saveHighScore = true, bool reSortOldList = true) {
        List<HighScoreRecord> records = currentHighScoreRecordList;
        if (records == null) {
            return -1;
        }

        if (newHighScoreIndex == -1 || newHighScoreIndex >= HighScoreRrecordCount) {
            return -1;
        }
        if (reSortOldList) {
            SortHighScore(ref records);
        }
        // An index past the end appends the record; the list may grow beyond ten in memory, but
        // SaveModeHighScore writes only the first ten.
        if (newHighScoreIndex >= records.Count) {
            records.Add(newRecord);
        }
        else {
            records.Insert(newHighScoreIndex, newRecord);
        }
        if (saveHighScore) {
            SaveModeHighScore(records);
        }
        return newHighScoreIndex;
    }
    /// <summary>
    /// Sorts descending by default; only ByScore is handled, and any other option leaves the list
    /// unchanged. List.Sort is unstable, so entries with equal scores may swap places.
    /// </summary>
    public void SortHighScore(ref List<HighScoreRecord> records, HighScoreRecordSortOption sortType = HighScoreRecordSortOption.ByScore, HighScoreRecordSortDirection direction = HighScoreRecordSortDirection.Decrease) {
        if (records == null)
            return;
        if (sortType == HighScoreRecordSortOption.ByScore) {
            if (direction == HighScoreRecordSortDirection.Decrease) {
                records.Sort((a, b) => b.score - a.score);
            }
            else {
                records.Sort((a, b) => a.score - b.score);
            }
        }
    }
    public List<HighScoreRecord> SaveModeHighScore(List<HighScoreRecord> records) {
        SortHighScore(ref records);
        // Writes the top ten, in sorted order, to the keys HighScore(0) through HighScore(9).
        for (int i = 0; i < HighScoreRrecordCount && i < records.Count; i++) {
            PlayerPrefs.SetString(PlayPrefKeys.HighScore(i), records[i].ToString());
        }
        return records;
    }
    public List<HighScoreRecord> LoadModeHighScore() {
        List<HighScoreRecord> records = new List<HighScoreRecord>();
        HighScoreRecord record;
        // Reads the slots in order and stops at the first empty or unreadable one, so nothing
        // after a gap is loaded.
        for (int i = 0; i < HighScoreRrecordCount; i++) {
            record = HighScoreRecord.Parse(PlayerPrefs.GetString(PlayPrefKeys.HighScore(i), string.Empty));
            if (record.score != -1) {
                records.Add(record);
            }
            else {
                break;
            }
        }
        return records;
    }
}
