/*
 * Fills the in-dungeon panel for one stage: the enemy hero's portrait, name, description,
 * reinforcement and stats, plus up to six minion slots with their counts. Reset also clears and
 * reloads the dungeon controller's enemy counters, so each spawn can count its minion down. The
 * exit button asks for confirmation and, during a dungeon battle, ends the battle as a defeat.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BTDungeonIngame : MonoBehaviour
{
	public Button			_btnExit;

	public Image			_iconBoss;
	public Text				_txtBoss;
	public Text				_tReinforce;
	public Image			_iconAtk;
	public Text				_txtAtk;
	public Text				_txtHp;
	public Text				_txtDefPhysic;
	public Text				_txtDefMagic;
	public Text				_txtBossDesc;

	public GameObject		_loadingDungeon;
	public Image[]			_imgDungeonMinions;	// 녹색 이속아이콘도 있는 넘들
	public Text[]			_txtNumDungeonMinions;

	void Awake()
	{
		// Clearing first leaves a single runtime listener on the exit button.
		_btnExit.onClick.RemoveAllListeners();
		_btnExit.onClick.AddListener(()=>{
			PopupManager.Instance.Show(POPUP.COMMON, 1, 13, ()=>
			{
				PopupManager.Instance.CloseLastPopup();
				
				// 던전 강제 종료 시키고 메뉴창으로 넘어감
				// 실제 던전 데이터 처리하는 곳에서
				if (BTGameController.Instance.IsFighting()==true)
				{
					// 전투가 끝나지 않고 시간이 초과되었다면 강제로 전투를 종료한다
					if (BTGameController.Instance.GetTypeIngame()==TYPE_INGAME.DUNGEON)
					{
						BTGameController.Instance.Defeat_Battle();
					}
				}
			});
		});
	}

	public void Reset(int num, int subNum, int difficulty)
	{
		// 보스 정보
		BTBaseActor boss = BTGameController.Instance.GetEnemyHero();

		// The enemy hero must be a BTMinion; its index selects the minion data, the sprite and the
		// localized text keys.
		BTMinion bossMinion = (BTMinion)boss;
		int bossIndex = bossMinion.GetIndex();
		BT_DB.MinionParam mParam = BTDataManager.Instance.GetMinionInfo(bossIndex);
		// Any IsMagicAtk value other than OFF shows the magic attack icon.
		if (mParam.IsMagicAtk != (int)GAME_TRIGGER.OFF)
		{
			_iconAtk.sprite = BTGameController.Instance.m_spriteProvider._iconAtkMagic;
		}
		else
		{
			_iconAtk.sprite = BTGameController.Instance.m_spriteProvider._iconAtkPhysic;
		}

		// 실제로 준 것을 보여줌
		int dungeonStage = subNum + difficulty*10;
		BT_DB.DungeonParam dParam = BTDataManager.Instance.GetDungeonParam(num, dungeonStage);

		// 보스 이미지
		_iconBoss.sprite = BTGameController.Instance.m_spriteProvider._iconMinions[bossIndex];
				
		// 강화단계
		_tReinforce.text = string.Format("+{0}", dParam.Reinforce);

		// 보스 이름
		_txtBoss.text = BTDataManager.Instance.GetLocalizedString(string.Format("m{0}",bossIndex));
		// 보스 설명
		_txtBossDesc.text = BTDataManager.Instance.GetLocalizedString(string.Format("minion_desc{0}", bossIndex));

		// 스텟
		SpecMinion csv = Formula.GetSpec(bossIndex, bossMinion.m_reinforce, 0);

		_txtAtk.text = csv.atkNum.GetStringNum();
		_txtHp.text = csv.hpNum.GetStringNum();
		_txtDefPhysic.text = csv.defPhysicNum.GetStringNum();
		_txtDefMagic.text = csv.defMagicNum.GetStringNum();

		// 1. 미니몬 정보를 비운다
		// 2. 던전 kv 파일로부터 현재 스테이지의 다이나믹 이미터 정보를 읽어온다
		BTGameController.Instance.m_dungeonC.CleanEnemyDetector();
		int convertedDungeonStage = subNum + (10*difficulty);
		List<StageMinion> stageInfo = BTDataManager.Instance.GetDungeonEnemy(num, convertedDungeonStage);

		// 3. 얻어온 정보만큼 슬롯에 채워준다
		for (int i=0; i<6; i++)
		{
			// 갯수를 파악해서
			DungeonEnemyNumReciever reciever = _txtNumDungeonMinions[i].gameObject.GetComponent<DungeonEnemyNumReciever>();

			// 자릿수가 모자란것들 보이지 않게 함
			if (i < stageInfo.Count)
			{
				// All six slots are always walked, so both arrays need at least six entries; slots
				// beyond the stage's list are hidden with a clear color and empty text.
				var stage = stageInfo[i];
				int tIndex = stage._mIndex;
				int tNum = stage._mNum;

				_imgDungeonMinions[i].sprite = BTGameController.Instance.m_spriteProvider._iconMinions[tIndex];
				_imgDungeonMinions[i].color = Color.white;
				_txtNumDungeonMinions[i].text = string.Format("{0}", tNum);

				// The counter is set before the receiver registers, which is why the starting
				// number is written into the text just above.
				BTGameController.Instance.m_dungeonC.SetEnemyNumber(tIndex, tNum);
				reciever.Regist(tIndex);
			}
			else
			{
				_imgDungeonMinions[i].color = Color.clear;
				_txtNumDungeonMinions[i].text = string.Empty;
			}
		}
	}

	void OnEnable()
	{
		// Moves this panel to the front, then moves the loading panel in front of it, so the
		// loading panel still covers it.
		transform.SetAsLastSibling();
		_loadingDungeon.transform.SetAsLastSibling();
	}
}
