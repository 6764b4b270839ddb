using UnityEngine;

/// <summary>
/// Итоги уровня: очки (свитки, рейтинг) и время. Лучший счёт уровня (в каждом режиме свой) хранится в PlayerPrefs;
/// окно финиша, посчитав сокровища пройденного уровня, закрепляет его результат.
/// </summary>
public class ScoresManager {

	private static ScoresManager msInstance;

	private bool mIsMainGameMode;
	private int mLevelScore;
	private int mTime;
	private int mTreasure;

	public static ScoresManager instance {
		get {
			if (msInstance == null)
				msInstance = new ScoresManager();
			return msInstance;
		}
	}

	public virtual void initDefault(bool isMainGameMode) {
		mIsMainGameMode = isMainGameMode;
		mLevelScore = 0;
		mTime = 0;
		mTreasure = 0;
	}

	public virtual int levelScore {
		get { return mLevelScore; }
		set { mLevelScore = value; }
	}

	public virtual int time {
		get { return mTime; }
	}

	public virtual void setTime(int seconds) {
		mTime = seconds;
	}

	// сокровища уровня (их получает карта уровней); лучший счёт уровня пополняет общий счёт
	public virtual int treasure {
		get { return mTreasure; }
	}

	public virtual void setTreasure(int treasure) {
		mTreasure = treasure;
		if (isScoreBetter) {
			StatisticManager.sharedInstance.increaseGlobalScore(scoreDiff);
			PlayerPrefs.SetInt(bestScoreKey, mLevelScore);
		}
	}

	public virtual bool isScoreBetter {
		get { return scoreDiff > 0; }
	}

	public virtual int scoreDiff {
		get { return mLevelScore - PlayerPrefs.GetInt(bestScoreKey, 0); }
	}

	private string bestScoreKey {
		get { return "Score" + (mIsMainGameMode ? "" : "_mode2_") + MapManager.sharedInstance.getActiveEpizode() + "_" + MapManager.sharedInstance.getActiveLevel(); }
	}
}
