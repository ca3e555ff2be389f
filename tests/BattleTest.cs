// The battle (J18): played as the start program plays it, from the title through to Result, and
// the rules it rests on, through the game's own objects as the battle scene joins them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTest
{
	static GameCtrl Ctrl { get { return TestGame.Ctrl; } }
	static GameSaveData Save { get { return Ctrl.m_GameSaveData; } }

	/// <summary>
	/// A new player: licence, login, prologue, Status with its part of the tutorial (tapped through),
	/// then Status's Play button.
	/// </summary>
	internal static TestGame ToBattle()
	{
		TestGame game = new TestGame();
		StatusTest.ToStatus(game);
		game.Until(() =>
		{
			if (Ctrl.m_TutorialPanel.activeSelf && !NetworkCtrl.Instance.m_IsConnecting) game.Send("m_TutorialPanel", "onTutorialNext");
			return Save.m_TutorialNo > TUTORIAL.STATUS_END && !Ctrl.m_TutorialPanel.activeSelf && !NetworkCtrl.Instance.m_IsConnecting;
		});
		game.Send("StatusSceneManager", "onPlayButton");
		game.Reach(GameCtrl.SCENE.GAME);
		return game;
	}

	/// <summary>A new player on the debug scene, behind the licence and the login (its boss fights start the battle).</summary>
	internal static TestGame ToDebug()
	{
		TestGame game = new TestGame();
		game.ToDebug();
		return game;
	}

	internal static GameSceneManager Battle
	{
		get { GameObject go = Engine.Find("GameSceneManager"); return go == null ? null : go.GetComponent<GameSceneManager>(); }
	}

	internal static int StageTime { get { return ((StageData)typeof(GameSceneManager).GetField("m_StageData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Battle)).m_NowStageTime; } }

	static List<Enemy> Enemies { get { return Battle.m_EnemyManager.getLiveEnemyList(); } }

	/// <summary>Touches the screen where a world point is (the camera maps pixels from the centre).</summary>
	static void Touch(Vector3 world, int hold_frames = 0)
	{
		Input.Tap(new Vector2(world.x + Screen.width / 2, world.y + Screen.height / 2), hold_frames);
	}

	internal static void WaitForMain(TestGame game)
	{
		game.Until(() => Battle != null && TestGame.Phase("GameSceneManager") == (int)GameSceneManager.PHASE.MAIN);
	}

	/// <summary>Taps through the battle's tutorial and shoots the nearest enemy until the stage ends.</summary>
	internal static void PlayToClear(TestGame game)
	{
		game.Until(() =>
		{
			if (Ctrl.m_TutorialPanel.activeSelf && !NetworkCtrl.Instance.m_IsConnecting) game.Send("m_TutorialPanel", "onTutorialNext");
			if (!Ctrl.m_TutorialPanel.activeSelf && Engine.FrameCount % 8 == 0 && Enemies.Count > 0)
			{
				Touch(Enemies.OrderBy(e => e.transform.localPosition.x).First().transform.localPosition);
			}
			return TestGame.Phase("GameSceneManager") == (int)GameSceneManager.PHASE.FINISH;
		}, 6000);
	}

	[Fact]
	public void TheWallsFallIsAGameOverAfterTheDebugScenesBossFight()
	{
		using (TestGame game = ToDebug())
		{
			game.Send("DebugSceneManager", "onBossBattle1");
			WaitForMain(game);
			Assert.True(Save.m_IsBossStage);
			Wall wall = Battle.m_ObjectManager.getObjects<Wall>()[0];
			game.Until(() => TestGame.Phase("GameSceneManager") == (int)GameSceneManager.PHASE.FINISH, 6000);

			Assert.Equal(0, wall.m_Hp);
			Assert.Equal(0, Save.m_FinishHp);
			Assert.True(StageTime < 3600, "the wall fell before the time was up");
			Assert.Contains(Engine.Log, l => l.Contains("[Game] pop GoblineR"));
			Assert.Contains(Engine.Log, l => l.Contains("[Game] game over"));
			Assert.DoesNotContain(Engine.Log, l => l.Contains("[Game] stage clear"));
			// Behind the login, the result is accepted: the server's new session is the game's.
			game.Until(() => TestGame.Phase("ResultSceneManager") >= (int)ResultSceneManager.PHASE.MAIN && !NetworkCtrl.Instance.m_IsConnecting);
			Assert.False(Ctrl.m_DialogPanel.activeSelf);
			Assert.Equal(TestGame.Account.Session, Ctrl.m_SessionID);
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	static Enemy NearestGoblin()
	{
		return Enemies.Where(e => e.m_Data.m_Id == ENEMY.GOBLINE && e.m_State == BaseObject.STATE.PLAY).OrderBy(e => e.transform.localPosition.x).FirstOrDefault();
	}

	[Fact]
	public void ArrowsHurtTwiceOnACriticalAndKnockEnemiesBack()
	{
		using (TestGame game = ToDebug())
		{
			game.Send("DebugSceneManager", "onKnockBackAdd5Button");
			game.Send("DebugSceneManager", "onCriticalAdd10Button");
			UnityEngine.Random.InitState(5);
			game.Send("DebugSceneManager", "onBossBattle1");
			WaitForMain(game);
			int pow = Ctrl.m_DBArrow.getInt(0, ARROW.ATK) + Ctrl.m_DBData.getInt(Save.m_ShotPowLevel, DATA.ATK);
			int knock = Ctrl.m_DBArrow.getInt(0, ARROW.KNOCK_BACK) + Ctrl.m_DBData.getInt(Save.m_knockBackLevel, DATA.KNOCK_BACK);
			List<FatalMessage> fatal = Battle.m_ObjectManager.getObjects<FatalMessage>();

			int normal = 0, critical = 0;
			Dictionary<Enemy, Vector3> last = new Dictionary<Enemy, Vector3>();	// (x, hp, state)
			game.Until(() =>
			{
				Enemy target = NearestGoblin();
				if (target != null && Engine.FrameCount % 8 == 0) Touch(target.transform.localPosition);
				foreach (Enemy e in Enemies.Where(e => e.m_Data.m_Id == ENEMY.GOBLINE))
				{
					Vector3 now = new Vector3(e.transform.localPosition.x, e.m_Data.m_Hp, (int)e.m_State);
					Vector3 before;
					if (last.TryGetValue(e, out before) && before.y > now.y && before.z == (int)BaseObject.STATE.PLAY && now.z == (int)BaseObject.STATE.PLAY)
					{
						int damage = (int)(before.y - now.y);
						Assert.True(damage == pow || damage == pow * 2, "damage " + damage);
						if (damage == pow) normal++;
						else
						{
							critical++;
							Assert.Contains(fatal, f => !f.isHide);
						}
						Assert.Equal(knock - e.m_Data.m_Speed, now.x - before.x, 3);
					}
					last[e] = now;
				}
				return normal >= 3 && critical >= 2;
			}, 4000);
		}
	}

	[Fact]
	public void SpellsLandOnTheTargetFreezingOrBurningWhatTheyHit()
	{
		using (TestGame game = ToDebug())
		{
			game.Send("DebugSceneManager", "onIceMagicAAdd1Button");
			game.Send("DebugSceneManager", "onFireMagicAAdd1Button");
			game.Send("DebugSceneManager", "onBossBattle1");
			WaitForMain(game);
			int max = Ctrl.m_DBData.getInt(Save.m_MagicLevel, DATA.MP);
			int cost = Ctrl.getNumDefine(GAME_DEFINE.USE_MAGIC_POW_SHORT);
			int freeze = Ctrl.m_DBData.getInt(1, DATA.FREEZE_TIME);

			// Ice: the goblin it lands on is hurt and stands still.
			game.Until(() => Battle.m_MagicGauge.sliderValue * max >= cost && NearestGoblin() != null && NearestGoblin().transform.localPosition.x < 300);
			Enemy goblin = NearestGoblin();
			int hp = goblin.m_Data.m_Hp;
			float gauge = Battle.m_MagicGauge.sliderValue;
			game.Send("GameSceneManager", "onIceMagicButton");
			game.Frames(3);
			Touch(goblin.transform.localPosition, 5);
			game.Until(() => goblin.m_Data.m_Hp < hp, 120);
			Assert.Equal(0, (hp - goblin.m_Data.m_Hp) % Ctrl.m_DBData.getInt(1, DATA.ICE_ATK));
			Assert.Equal(gauge - (float)cost / max, Battle.m_MagicGauge.sliderValue, 1);
			float x = goblin.transform.localPosition.x;
			game.Frames(freeze / 2);
			Assert.Equal(x, goblin.transform.localPosition.x);

			// Fire (it takes a while to fall): a goblin hitting the wall burns on after the hit.
			Func<Enemy> attacking = () => Enemies.FirstOrDefault(e => e.m_Data.m_Id == ENEMY.GOBLINE && e.m_State == BaseObject.STATE.ATTACK);
			game.Until(() => Battle.m_MagicGauge.sliderValue * max >= cost && attacking() != null);
			goblin = attacking();
			hp = goblin.m_Data.m_Hp;
			game.Send("GameSceneManager", "onFireMagicButton");
			game.Frames(3);
			Touch(goblin.transform.localPosition, 5);
			game.Until(() => goblin.m_Data.m_Hp < hp, 300);
			int hit = hp - goblin.m_Data.m_Hp;
			game.Frames(30);
			Assert.True(goblin.m_Data.m_Hp < hp - hit || goblin.m_Data.m_Hp == 0, "burning");
			Assert.Contains(Engine.Log, l => l.Contains("[Game] magic TYPE_2"));
			Assert.Contains(Engine.Log, l => l.Contains("[Game] magic TYPE_1"));
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void EnemiesComeAtTheStagesPaceAndTheBossAtItsTime()
	{
		using (TestGame game = ToDebug())
		{
			game.Send("DebugSceneManager", "onBossBattle1");
			WaitForMain(game);
			// db_stage 10001: singles every 150 frames, formations (db_enemy_pop: two goblins) every
			// 450, the boss at 60.
			Dictionary<int, List<string>> pops = new Dictionary<int, List<string>>();
			int seen = Engine.Log.Count;
			game.Until(() =>
			{
				foreach (string line in Engine.Log.Skip(seen).Where(l => l.Contains("[Game] pop ")))
				{
					if (!pops.ContainsKey(StageTime)) pops[StageTime] = new List<string>();
					pops[StageTime].Add(line.Split(' ')[3]);
				}
				seen = Engine.Log.Count;
				return StageTime >= 460;
			});
			Assert.Equal(new[] { "GoblineR(Clone)" }, pops[60]);
			Assert.Equal(new[] { "Gobline(Clone)" }, pops[150]);
			Assert.Equal(new[] { "Gobline(Clone)" }, pops[300]);
			Assert.Equal(new[] { "Gobline(Clone)", "Gobline(Clone)", "Gobline(Clone)" }, pops[450]);
		}
	}

	/// <summary>An enemy shot that has gone: its type, where it was first and last seen, and for how many frames.</summary>
	class Shot
	{
		public string Type;
		public Vector3 From, To;
		public int Frames;
		public override string ToString() { return Type + " " + From + " -> " + To + " in " + Frames; }
	}

	/// <summary>
	/// A boss stage from the debug scene, the wall raised so that it stands longer, until `done`
	/// with the enemy shots that have gone.
	/// </summary>
	static void BossShots(int boss, int seed, Func<List<Shot>, bool> done)
	{
		using (TestGame game = ToDebug())
		{
			for (int i = 0; i < 10; i++) game.Send("DebugSceneManager", "onWallAdd10Button");
			UnityEngine.Random.InitState(seed);
			game.Send("DebugSceneManager", "onBossBattle" + boss);
			WaitForMain(game);
			Dictionary<EnemyBullet, Shot> live = new Dictionary<EnemyBullet, Shot>();
			List<Shot> gone = new List<Shot>();
			game.Until(() =>
			{
				List<EnemyBullet> now = Battle.m_ObjectManager.getObjects<EnemyBullet>();
				foreach (EnemyBullet b in live.Keys.Where(b => !now.Contains(b)).ToList()) { gone.Add(live[b]); live.Remove(b); }
				foreach (EnemyBullet b in now)
				{
					Shot shot;
					if (!live.TryGetValue(b, out shot)) live[b] = shot = new Shot { Type = b.GetType().Name, From = b.transform.localPosition };
					shot.To = b.transform.localPosition;
					shot.Frames++;
				}
				return done(gone);
			}, 4000);
			Assert.Equal(0, Engine.ErrorCount);
		}
	}

	[Fact]
	public void TheLastBossesOrbitsAndFireReachTheWallAndShivasIceFliesAndEnds()
	{
		// Boss 10: DragonGirl's two orbits appear and are sent out; DragonPerson's breath and fire
		// columns fly on to the wall (its bullet side is at x -400).
		bool sent_out = false;
		BossShots(10, 1, gone =>
		{
			List<DGOrbit> orbits = Battle.m_ObjectManager.getObjects<DGOrbit>();
			sent_out |= orbits.Count == 2 && orbits.Any(o => !o.getNowFollowMode());
			return sent_out && gone.Any(s => s.Type == "BulletDragonFire" && s.To.x < -380) && gone.Any(s => s.Type == "BulletFlameBall" && s.To.x < -380);
		});

		// Boss 5: Shiva's ice shots start to move, fly on and end, on the wall or short of it.
		BossShots(5, 1, gone =>
		{
			List<Shot> ice = gone.Where(s => s.Type == "BulletShivaIce").ToList();
			Assert.All(ice, s => Assert.True(s.From.x - s.To.x > 200 && s.Frames < 120, s.ToString()));
			return ice.Count >= 3;
		});
	}
}
