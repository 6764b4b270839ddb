/// <summary>
/// Достижения за события уровня; каждое сообщается сервису достижений через AchivementManager
/// </summary>
public class AchivementHelper {

	private static AchivementHelper msSharedInstance;

	public static AchivementHelper sharedInstance() {
		if (msSharedInstance == null)
			msSharedInstance = new AchivementHelper();
		return msSharedInstance;
	}

	// сгорела
	public virtual void reportFire() {
		report("fire");
	}

	// убита током
	public virtual void reportShock() {
		report("shock");
	}

	// убита индейцем
	public virtual void reportIndians() {
		report("indians");
	}

	// упала с моста
	public virtual void reportDrifter() {
		report("drifter");
	}

	// вынесла с уровня ключ
	public virtual void reportSouvenir() {
		report("souvenir");
	}

	// прошла уровень без перезапуска
	public virtual void reportNoMistakes() {
		report("no_mistakes");
	}

	// прошла последний уровень эпизода
	public virtual void reportHardWay() {
		report("hard_way");
	}

	private void report(string achievement) {
		AchivementManager.Instance.ReportAchievement(achievement);
	}
}
