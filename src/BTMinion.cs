/*
 * Runs one battlefield unit as two nested state machines: m_sm holds the main life cycle (birth,
 * run, attack, skill, stun, death), and m_smAttack holds the dash, relax and strike steps inside
 * ATTACK. InitMinionInfo must run once per object before any ResetServantInfo call, because it
 * builds both machines, the movers, the effect applier, m_hpBerserk and the pools that every later
 * method uses. ResetServantInfo then reloads stats for each spawn, and TransiteSpawn starts the
 * life cycle. Update ticks effects, death and stun around the state machine. Hits and skills land
 * when Spine animation events reach HandleEvent, not when a state starts, and delayed steps are
 * scheduled by method name through m_gc.Start_Timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]
public class BTMinion : BTBaseActor, IEffectable, IWeapon 
{
	/// <summary>
	/// Main life-cycle states; each value is cast to int and used as the state id registered on
	/// m_sm in InitMinionInfo.
	/// </summary>
	protected enum STATE
	{
		NONE=0,
		BIRTH,
		BIRTH_TRACK,
		IDLE,
		RUN,
		ATTACK,
		SKILL,
		FREEZE,
		STUN,
		DIE,
		DIE_REBIRTH,
		MAX,
	};
	
	/// <summary>
	/// Sub-states of ATTACK, registered on m_smAttack; NONE only forwards at once to DASH or RELAX.
	/// </summary>
	protected enum STATE_ATTACK
	{
		NONE=0,
		DASH,
		RELAX,
		ATTACK,
		MAX,
	};

	/// <summary>
	/// Normal Spine playback speed. Update sets the speed to 0 while frozen and restores this value
	/// afterwards, and MakeDie restores it before the die animation plays.
	/// </summary>
	private const float	TIME_SCALE_ANIMATION = 1.3f;

	//SkeletonAnimation
	public 	Spine.Unity.SkeletonAnimation	m_player;

	//Shild
	[HideInInspector]
	public		Vector2 				m_posShield;
	/// <summary>
	/// Selects species rules in this class: ELF dodges 20% of direct hits in ApplyDamage, ORC can
	/// enter berserk mode, and UNDEAD may revive in MakeDie.
	/// </summary>
	private	Defs.SPECIES			m_species;

	//Reinforce
	[HideInInspector]
	public	int						m_reinforce;

	//Attack
	private	bool					m_isMultiAttack;

	//Guard Minion
	public bool 					m_isGuard;
	/// <summary>
	/// Set when an undead revives in MakeDie and cleared in ResetServantInfo; while set, HandleEnd
	/// does not return the unit to the idle animation.
	/// </summary>
	public bool						m_isRebirthing;
	private	bool					m_isDungeonBoss;

	/// <summary>
	/// Shared path controller taken from BTGameController in ResetServantInfo; it supplies the path
	/// end points that RUN and forced moves head for.
	/// </summary>
	protected PathController		m_pathC;
	private	BTTowerGuard			m_tower;
	protected	BTMoveTrack			m_moveTrack;
	protected	BTMovePath			m_movePath;
	private		BTMoveTo			m_moveC;
	/// <summary>
	/// Path offset set through SetOffsetPath; it is read only in ResetServantInfo, so SetOffsetPath
	/// must come before that call to affect the next spawn.
	/// </summary>
	private		Vector2				m_initOffsetPath;
	/// <summary>
	/// Holds a notification raised by NotifyTo; guard units poll it in BIRTH_TRACK and IDLE and
	/// switch it off once read.
	/// </summary>
	private		BTTrigger				m_notiTrigger;

	//Info about anim
	protected	bool					m_isAtkAnimating;
	protected	bool					m_isRelaxForAttack;			//쿨타임 중에는 애니메이션 끝나도 '가만히있기'로 간다
	
	public		bool					m_isBirthDone;
	public 		bool					m_isBirthStart;
	/// <summary>
	/// m_hasSkill says whether the DB row has a skill; m_isSkill is the per-use request that
	/// Trigger_Skill raises and UpdateState_Skill consumes; m_isSkillAnimating stays true until
	/// HandleEnd sees the skill animation finish.
	/// </summary>
	private	bool					m_hasSkill;
	public		bool					m_isSkill;
	public		bool					m_isSkillAnimating;
	
	public		int						m_rank;
	private	bool					m_isLikeTower;

	//Range
	private	bool					m_isRanger;
	/// <summary>
	/// Skill index of the ranged projectile; it is also the key under which those projectiles sit
	/// in m_skillPool.
	/// </summary>
	private	int						m_rangeIndex;

	//Skill
	private	int						m_skillIndex;
	/// <summary>
	/// Decides how Trigger_Skill picks m_targetSkill: a single enemy, an enemy region, or a damaged
	/// or random ally.
	/// </summary>
	private	Defs.TYPE_TARGET_SKILL	m_skillTargetType;
	private	BTBaseActor				m_targetSkill;
	private	int 					m_skillValue;
	private	float					m_skillVal2;

	/// <summary>
	/// Second-skill data; m_skill2ndInterval sets how rarely PlaySkill picks skill_2 over skill_1.
	/// </summary>
	private int 					m_skill2ndIndex;
	private int						m_skill2ndInterval;
	private int 					m_skill2ndValue;
	private float					m_skill2ndVal2;
	private bool					m_hasSkill2;

	//Basic Attack
	private	bool					m_hasBasicAttack;

	//Immunity
	private	bool					m_isImmunFreeze;
	private	bool					m_isImmunStun;
	private	bool					m_isImmunForceMove;

	//Passive 
	private	bool					m_isPassivePhysicShield;
	private	bool					m_isPassiveMagicShield;

	//Provoke 도발
	[HideInInspector]
	public	bool					m_isProvoke;

	//Ninja 은신
	private	bool					m_isHideUnit;

	//BombMan
	private	bool					m_isBombman;

	//local_pos
	private Vector2 				m_posSkill0;
	
	//Sound 
	public	AudioClip 				m_sound_skill;
	public	AudioClip 				m_sound_punch;
	public	AudioClip 				m_sound_range;
	public	AudioClip 				m_sound_die;

	/// <summary>
	/// Seconds between Trigger_Skill runs after the first random 1 to 3 second wait.
	/// </summary>
	private		float				m_delaySkillRelax;
	private	BTEffectApplier			m_effectApplier;
	/// <summary>
	/// Seconds gathered since the last heal or damage-over-time tick; Update applies a tick once
	/// this passes 0.2 and then resets it to 0.
	/// </summary>
	private	float					elapsedForTick=0;

	//Projectile Pool
	protected	BTPoolsScript<BTWeapon> m_skillPool;
	
	//Orc's berserk skill
	public bool m_isBerserkMode;
	private	BTDouble m_hpBerserk; // (float)(1 / Berserk_Rate). (the bottom when I have to beserk mode)

	//Necromancer's unit
	private	bool _isNecromenserUnit;

	//Faiuri
	private	bool _isNoEffectRelic;

	//Bomb
	private	BTWeapon _bombSkill;

	//Pvp
	private	bool	_isEnemyPVP;
	/// <summary>
	/// Slot number used to offset the value-change detector keys; ResetServantInfo sets it to -1
	/// until SetIngmaeMenuElement assigns one.
	/// </summary>
	private	int		_numPvpEnemy;

	/// <summary>
	/// Number of skills started since the last ResetServantInfo; PlaySkill refuses further skills
	/// after 10 for unit index 26 and after 20 for unit index 31.
	/// </summary>
	private	int m_countPlaySkill;

	//Force Pos
	private	bool	m_isForcePos;
	/// <summary>
	/// Target of a pending ForcePos. The move is applied on the next alive Update, so if several
	/// calls come in the same frame, only the last one counts.
	/// </summary>
	private	Vector2	m_forcePos;

	/// <summary>
	/// Melee hit circle: its centre is m_pointAttack from the unit, mirrored in x when facing left,
	/// and its radius is m_radiusAttack. For example, a unit at (100,50) facing left has its circle
	/// centred at (68,50) with radius 20.
	/// </summary>
	public		float	m_radiusAttack=20;
	public		Vector2 m_pointAttack = new Vector2(32,0);

	//Guard Pos
	private	Vector2 m_logicPos_local = Vector2.zero;



	
//MAIN Functions



	/// <summary>
	/// Inits the minion info.
	/// </summary>
	public void InitMinionInfo ( int indexMinion ) 
	{
		//Init Common Vars
		m_gc = BTGameController.Instance;
		
		//Init Specific Vars
		m_notiTrigger = gameObject.AddComponent<BTTrigger>();
		
		//StateMachine Ability
		GameObject obj = new GameObject("sm");
		// Each state machine lives on its own child object so it can be added as a separate
		// component; each call to this method adds new children.
		obj.transform.parent = gameObject.transform;
		m_sm = obj.AddComponent<BTStateMachine>();
		
		GameObject objAttack = new GameObject("smAttack");
		objAttack.transform.parent = gameObject.transform;
		m_smAttack = objAttack.AddComponent<BTStateMachine>();
		
		m_moveTrack = new BTMoveTrack();
		m_movePath = new BTMovePath();
		m_moveC = new BTMoveTo();
		
		// States without an update delegate (NONE, DIE, DIE_REBIRTH) do nothing per frame; they
		// are left only by an outside TransferState.
		m_sm.AddState( (int)STATE.NONE, new System.Action(EnterStateNone), 						null, new System.Action(ExitStateNone));
		m_sm.AddState( (int)STATE.BIRTH, new System.Action(EnterStateBirth), 					new System.Action(UpdateStateBirth), null);
		m_sm.AddState( (int)STATE.BIRTH_TRACK, new System.Action(EnterStateBirthTrack), 			new System.Action(UpdateStateBirthTrack), null);
		m_sm.AddState( (int)STATE.IDLE, new System.Action(StartState_idle), 						new System.Action(UpdateState_idle), new System.Action(EndState_idle));
		m_sm.AddState( (int)STATE.RUN, new System.Action(StartState_run), 						new System.Action(UpdateState_run),	null);
		m_sm.AddState( (int)STATE.ATTACK, new System.Action(StartState_attack), 					new System.Action(UpdateState_attack), new System.Action(EndState_attack));
		m_sm.AddState( (int)STATE.SKILL, new System.Action(StartState_Skill), 					new System.Action(UpdateState_Skill), new System.Action(EndtState_Skill));
		m_sm.AddState( (int)STATE.FREEZE, new System.Action(StartState_Freeze), 					new System.Action(UpdateState_Freeze), null);
		m_sm.AddState( (int)STATE.STUN, new System.Action(StartState_Stun),						new System.Action(UpdateState_Stun), null);
		m_sm.AddState( (int)STATE.DIE, new System.Action(StartState_Die), 						null, null);
		m_sm.AddState( (int)STATE.DIE_REBIRTH, new System.Action(StartState_DieRebirth), 					null, null);

		m_smAttack.AddState( (int)STATE_ATTACK.NONE, new System.Action(StartAttackState_none), 					null, null);
		m_smAttack.AddState( (int)STATE_ATTACK.DASH, new System.Action(StartAttackState_dash), 					new System.Action(UpdateAttackState_dash), null);
		m_smAttack.AddState( (int)STATE_ATTACK.RELAX, new System.Action(StartAttackState_relax), 					new System.Action(UpdateAttackState_relax), null);
		m_smAttack.AddState( (int)STATE_ATTACK.ATTACK, new System.Action(StartAttackState_attack), 					new System.Action(UpdateAttackState_attack), null);
		
		//Common Init minion
		InitActorInfo();

		// Bone positions give local anchor points. rp, core, shield and sp1 are optional and keep
		// their previous values when the bone is missing, while hp is read directly.
		Spine.Bone hp = m_player.skeleton.FindBone("hp");
		Spine.Bone rp = m_player.skeleton.FindBone("rp");
		Spine.Bone core = m_player.skeleton.FindBone("core");
		Spine.Bone shield = m_player.skeleton.FindBone("shield");
		Spine.Bone sp1 = m_player.skeleton.FindBone("sp1");

		// The z of -1 keeps the hp bar in front of the unit's sprite plane.
		m_posHpBar = new Vector3(hp.x, hp.y, -1.0f);
		
		if(rp!=null){
			m_posRangeSpawn = new Vector2(rp.x, rp.y);
		}

		//Core 
		if(core!=null){
			m_posCore = new Vector2(core.x, core.y);
		}

		//Shield
		if(shield!=null){
			m_posShield = new Vector2(shield.x, shield.y);
		}

		//SP1(for various skill)
		if(sp1!=null){
			m_posSkill0 = new Vector2(sp1.x, sp1.y);
		}


		//Specific DB

		m_index = indexMinion;
		m_effectApplier = new BTEffectApplier();
		m_effectApplier.Init();
		
		// Static per-unit data; its integer flags are turned into bools below, where any non-zero
		// value means true.
		BT_DB.MinionParam minionInfo = BTDataManager.Instance.GetMinionInfo(indexMinion);

		//Index (Rank, Speed)
		m_rank = 			minionInfo.Rank;
		m_species = 		(Defs.SPECIES)minionInfo.Species;
		m_indexSpeed =  	(Defs.SPEED_INDEX)minionInfo.IndexSpeed;
		m_currentIndexSpeed = 	(int)m_indexSpeed;
		m_reach_detect = 	minionInfo.ReachDetect;
		m_durationRelax = 	minionInfo.DelayAtk;
		
		//Skill
		m_hasBasicAttack = (minionInfo.HasAtk!=0);
		// A skill index of 0 means the unit has no skill, so no Trigger_Skill timer and no skill
		// pool are set up for it.
		m_skillIndex = minionInfo.SkillIndex;
		if(m_skillIndex!=0)
		{
			m_hasSkill = true;
		}
		else
		{
			m_hasSkill = false;
		}
		
		m_skillTargetType = (Defs.TYPE_TARGET_SKILL)minionInfo.SkillTargetType;

		m_delaySkillRelax = minionInfo.SkillDelay;
		m_skillValue = minionInfo.SkillValue;
		m_skillVal2 = minionInfo.SkillValue2;

		m_skill2ndIndex = minionInfo.Skill2Index;
		if(m_skill2ndIndex!=0)
		{
			m_hasSkill2 = true;
		}
		else
		{
			m_hasSkill2 = false;
		}
		m_skill2ndInterval = minionInfo.Skill2Interval;
		m_skill2ndValue = minionInfo.Skill2Value;
		m_skill2ndVal2 = minionInfo.Skill2Value2;

		//Range Attack
		m_isRanger = (minionInfo.IsRanger!=0)?true:false;
		m_rangeIndex = minionInfo.RangeIndex;
		
		//X
		m_isMagicAtk = (minionInfo.IsMagicAtk!=0)?true:false;
		m_isMultiAttack = (minionInfo.IsMultiAtk!=0)?true:false;
		
		m_isLikeTower = (minionInfo.IsLikeTower!=0)?true:false;
		m_isProvoke = (minionInfo.IsProvoke!=0)?true:false;
		m_isNotMove = (minionInfo.IsNotMove!=0)?true:false;
		
		//Anti
		m_isImmunFreeze = (minionInfo.IsImmunFreeze!=0)?true:false;	
		m_isImmunStun = (minionInfo.IsImmunStun!=0)?true:false;	
		m_isImmunForceMove = (minionInfo.IsImmunForceMove!=0)?true:false;	
		
		//Passive : AutoShield 
		m_isPassivePhysicShield = (minionInfo.IsPassivePhysicShield!=0)?true:false;	
		m_isPassiveMagicShield = (minionInfo.IsPassiveMagicShield!=0)?true:false;	
		
		m_isHideUnit = false;
		// Hide units are recognised by index membership in Defs.INDEX_UNIT_NINJA; they spawn
		// cloaked at half alpha and reveal themselves while striking.
		for(int i=0; i<Defs.INDEX_UNIT_NINJA.Length; i++)
		{
			if(m_index==Defs.INDEX_UNIT_NINJA[i])
			{
				m_isHideUnit = true;
				break;
			}
		}
		
		m_isBombman = false;
		for(int i=0; i<Defs.INDEX_UNIT_BOMBMAN.Length; i++)
		{
			if(m_index==Defs.INDEX_UNIT_BOMBMAN[i])
			{
				m_isBombman = true;
				break;
			}
		}

		// The pool is created only when some projectile or skill weapon will be drawn from it,
		// which is why Run_Range and Run_Skill assume it exists for such units.
		if(m_isRanger || m_hasSkill || m_isBombman)
		{
			m_skillPool = new BTPoolsScript<BTWeapon>();
		}

		//Pool For Bomb
		if(m_isBombman)
		{
			// The bomb is a single instance kept outside the pool: skill_28, or skill_29 when this
			// unit's own index is 28. It is loaded inactive and switched on by Run_BombManSkill.
			int skillIndex = 28;

			if(m_index==28) //enemy
			{
				skillIndex = 29;
			}

			GameObject objBomb = Instantiate(Resources.Load(string.Format("skill/skill_{0}",skillIndex))) as GameObject;
			objBomb.transform.parent = m_gc.m_allObjects.transform;
			
			_bombSkill = objBomb.GetComponent<BTWeapon>();
			_bombSkill.InitInfo(skillIndex, this);
			
			_bombSkill.gameObject.SetActive(false);
		}
		
		//Pool For Range
		if(m_isRanger)
		{
			// Ranged units start with one projectile; Run_Range adds two more each time the pool
			// runs dry.
			ChargeRangePool(1);
		}

		if(m_hasSkill)
		{
			ChargeSkillPool();
		}

		if(m_hasSkill2)
		{
			ChargeSkill2ndPool();
		}

		_isNoEffectRelic = false;

		//Display
		int num = m_hp.FindHigh2Unit_IntNum(out m_firstUnitIndex);
		float halfLen = 0;
		// halfLen is half the bar's width; subtracting it from x centres the bar over the hp bone.
		m_displayBar.InitBarInfo(num, m_sizeHpBar, out halfLen);
		m_displayBar.gameObject.transform.localPosition = new Vector3(m_posHpBar.x - halfLen, m_posHpBar.y, m_posHpBar.z);

		//Ability Effect
		if(m_isProvoke) //Provoke
		{
			GameObject objEffect = Instantiate(Resources.Load("ability/provokeEffect")) as GameObject;
			objEffect.transform.SetParent(gameObject.transform);
			objEffect.transform.localPosition = new Vector3(0, m_posHpBar.y+30, -1);
		}

		//BerserkMode
		m_hpBerserk = new BTDouble(0);

		//Event for Animation
		m_player.state.Event += HandleEvent;
		m_player.state.Start += HandleStart;
		m_player.state.End += HandleEnd;
	}

	/// <summary>
	/// Reloads a pooled unit for a new spawn: side, position, colours, guard link, path, stats from
	/// the DB and formulas, timers and passive shields. It leaves the main machine in NONE;
	/// TransiteSpawn must be called afterwards to start it.
	/// </summary>
	public void ResetServantInfo( Defs.BTALLY_TYPE ally, BTTowerGuard tower,  BTMinionData mbi, Vector2 posSpawn, bool isBoss=false)
	{
		m_allyIndex = ally;

		//data
		m_reinforce = mbi._reinforce.GetValue();
		
		//Position
		SetGroundPos(posSpawn);
		
		m_isBirthDone = false;
		m_isBirthStart = false;
		
		//Init player
		if(m_isHideUnit)
		{
			// Hide units spawn cloaked and at half alpha; other units get full opacity back, which
			// clears tint left over from earlier spawns.
			SetCloaking(true);
			m_player.skeleton.SetColor(new Color(1f,1f,1f,0.5f));
		}

		else
		{
			m_player.skeleton.SetColor(new Color(1f,1f,1f,1f));
		}
		m_player.state.TimeScale = TIME_SCALE_ANIMATION;
		
		//Guard Minion
		if(tower!=null)
		{
			m_isGuard = true;
			m_tower = tower;
			m_reach_detect = 370f;
		}
		else
		{
			m_isGuard = false;
		}
		
		m_pathC = BTGameController.Instance.m_pathC;
		m_movePath.InitInfo(m_pathC, Get_CurrentSpeed(), true, m_initOffsetPath);
		
		bool isEnemy = !IsAlliance();
		if(isEnemy)
		{
			m_displayBar.ResetBarColor(Color.red);
		}
		else
		{
			m_displayBar.ResetBarColor(Color.green);
		}
		//ChangeState
		m_sm.TransferState( (int)STATE.NONE );
		
		m_targetDetected = null;
		m_target = null;
		m_hubo_target = null;
		
		m_isAtkAnimating = false;
		m_isRelaxForAttack = false;
		m_isSkillAnimating = false;
		
		//MinionData
		BT_DB.MinionParam minionInfo = BTDataManager.Instance.GetMinionInfo(mbi._index);
		bool isRangeUnit = (minionInfo.IsRanger!=0)?true:false;

		TYPE_INGAME typeIngame = BTGameController.Instance.GetTypeIngame();

		// Dungeon and PVP fights ignore the stored level and always compute stats at level 0.
		int initLevel = mbi._level;

		if(typeIngame==TYPE_INGAME.DUNGEON || typeIngame==TYPE_INGAME.PVP)
		{
			initLevel = 0;
		}
		
		// Stat choice: allies use relic-boosted stats unless SetNoEffectRelic was called first;
		// PVP enemies use the enemy relic formula; other enemies use plain stats; a dungeon boss
		// is recomputed with plain stats whatever the side.
		SpecMinion spec;
		if(m_allyIndex==Defs.BTALLY_TYPE.ALLIANCE)
		{
			if(_isNoEffectRelic)
			{
				spec = Formula.GetSpec(mbi._index, mbi._reinforce.GetValue(), initLevel);
			}
			else
			{
				spec = Formula.GetSpecRelicEffected(mbi._index, mbi._reinforce.GetValue(), initLevel, (Defs.SPECIES)minionInfo.Species, isRangeUnit);
			}
		}
		else if( typeIngame == TYPE_INGAME.PVP)
		{
			spec = Formula.GetSpecEnemyRelicEffected(mbi._index, mbi._reinforce.GetValue(), initLevel, (Defs.SPECIES)minionInfo.Species, isRangeUnit);
		}
		else
		{
			spec = Formula.GetSpec(mbi._index, mbi._reinforce.GetValue(), initLevel);
		}

		m_isDungeonBoss = isBoss;
		if(isBoss)
		{
			spec = Formula.GetSpec(mbi._index, mbi._reinforce.GetValue(),initLevel);
		}

		//SetHP GetDP
		m_hp.AssignNumer( spec.hpNum );
		// For orcs, the berserk threshold is derived from maximum hp with rate 400 and a one-unit
		// downshift, using the same BTDouble scale that the 4.00% comment refers to.
		if(m_species == Defs.SPECIES.ORC)
		{
			int BERSERK_RATE = 400; //4.00%
			m_hpBerserk.AssignNumer( spec.hpNum );
			m_hpBerserk.Multiple(BERSERK_RATE);
			m_hpBerserk.ShiftUnitDown(1);
		}
		m_currentHp.AssignNumer( spec.hpNum );
	
		//Set Atk
		if(m_allyIndex==Defs.BTALLY_TYPE.ALLIANCE && typeIngame == TYPE_INGAME.STAGE && BTGameController.Instance.m_shopC.IsPower10State())
		{
			spec.atkNum.Multiple(10);
		}

		m_atkPhysic.AssignNumer( spec.atkNum );
		m_atkMagic.AssignNumer( spec.atkNum );
		
		//Set Def
		m_defPhysic.AssignNumer( spec.defPhysicNum );
		m_defMagic.AssignNumer( spec.defMagicNum );
		
		//Reset Info with MinionData
		Get_CurrentAtkFJ(out m_atkF, out m_atkJ);
		ResetInfo( mbi.GetId() );
		
		m_effectApplier.Reset();
		
		// Any old Trigger_Skill timer is stopped first so a reused unit never runs two skill
		// timers; the first skill check comes after a random 1 to 3 seconds.
		if(m_hasSkill)
		{
			float delay = Random.Range(1f,3f); //Time for start skill settings
			m_gc.Stop_Timer(this.gameObject, "Trigger_Skill");
			m_gc.Start_Timer(this.gameObject, "Trigger_Skill", delay);
		}
		
		//BerserkMode
		m_isBerserkMode = false;
		m_isRebirthing = false;
		_isNecromenserUnit = false;
		
		//Pvp Settings
		_isEnemyPVP = false;
		_numPvpEnemy = -1;

		m_countPlaySkill = 0;


		//Add Passive Ability : Now only shield
		// do ability only once
		if(m_isPassivePhysicShield)
		{
			// Passive shields take a recycled ability from the game controller; when none is
			// available, the unit spawns without that shield.
			BTAbility pShield = m_gc.ReuseAbility();
			if(pShield != null)
			{
				pShield.Reset_Ability( m_gc, this, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.SHIELD_PHYSIC, 0, 0, 1000000000));
				pShield.RunAbility_Direct(this); //Not removeable 
			}
		}

		if(m_isPassiveMagicShield)
		{
			BTAbility mShield = m_gc.ReuseAbility();
			if(mShield != null)
			{
				mShield.Reset_Ability( m_gc, this, m_gc.GetAbilityId(), new BTEffectData(Defs.TYPE_EFFECT.SHIELD_MAGIC, 0, 0, 1000000000));
				mShield.RunAbility_Direct(this); //Not removeable 
			}
		}
	}

	/// <summary>
	/// for failure mode (do not use relic)
	/// </summary>
	public void SetNoEffectRelic()
	{
		_isNoEffectRelic = true;
	}

	/// <summary>
	/// Makes the necromensor unit.
	/// </summary>
	public void MakeNecromensorUnit()
	{
		_isNecromenserUnit = true;
		m_player.skeleton.SetColor(new Color(0.86f,0.55f,0.95f,1f));
	}

	/// <summary>
	/// Marks this unit as a PVP enemy in slot numPvpEnemy and resets its two detector values. The
	/// first is set to 1000, which matches ApplyHP's full-hp ratio of hpRate / hpTotal * 1000 =
	/// 1000.
	/// </summary>
	public void SetIngmaeMenuElement(bool isEnemyPvp, int numPvpEnemy)
	{
		_isEnemyPVP = isEnemyPvp;
		_numPvpEnemy = numPvpEnemy;

		//Reset
		BTValueChangeDetector.Instance.Detect_Value_Int(4100 + _numPvpEnemy, 1000);
		BTValueChangeDetector.Instance.Detect_Value_Int(4200 + _numPvpEnemy, 1);
	}
#region AI
	/// <summary>
	/// Runs on its own timer. It picks a skill target by m_skillTargetType and, when one is found,
	/// raises m_isSkill for the IDLE, RUN or ATTACK state to act on. It always re-arms itself with
	/// m_delaySkillRelax, even when no target was found.
	/// </summary>
	private void Trigger_Skill()
	{
		switch(m_skillTargetType)
		{
		// The current target is kept when still attackable. Otherwise rangers and dungeon bosses
		// take the closest enemy, and everyone else takes any attackable enemy.
		case Defs.TYPE_TARGET_SKILL.ENEMY_ALONE:
			if(m_target!=null && IsStillAttackable(m_target))
			{
				m_isSkill = true;
				m_targetSkill = m_target;
			}
			else if(m_isRanger || m_isDungeonBoss)
			{
				BTBaseActor target;
				m_gc.DetectClosestEnemy(this,out target, null);
				if(target != null)
				{
					m_isSkill = true;
					m_targetSkill = target;
				}
			}
			else
			{
				BTBaseActor target;
				m_gc.DetectAnyAttackableEnemy(this, out target);
				if(target!=null)
				{
					m_isSkill = true;
					m_targetSkill = target;
				}
			}
			break;
		case Defs.TYPE_TARGET_SKILL.ENEMY_REGION :
			if(m_target!=null && m_target.isDetectable())
			{
				m_isSkill = true;
				m_targetSkill = m_target;
			}
			else
			{
				BTBaseActor target;
				m_gc.DetectClosestEnemy(this,out target, null);
				if(target != null)
				{
					m_isSkill = true;
					m_targetSkill = target;
				}
			}
			break;
		// Ally skills prefer a damaged ally and otherwise fall back to a random one; the ALONE and
		// REGION cases pick targets the same way.
		case Defs.TYPE_TARGET_SKILL.ALLIANCE_ALONE:
			BTBaseActor target2;
			m_gc.DetectDamagedAlliance(this, out target2);
			if(target2!=null)
			{
				m_isSkill = true;
				m_targetSkill = target2;
			}
			else
			{
				m_gc.DetectRandomAlliance(this, true, out target2);
				if( target2!=null)
				{
					m_isSkill = true;
					m_targetSkill = target2;
				}
			}
			break;
		case Defs.TYPE_TARGET_SKILL.ALLIANCE_REGION:
			BTBaseActor target3; 
			m_gc.DetectDamagedAlliance(this, out target3);
			if(target3!=null)
			{
				m_isSkill = true;
				m_targetSkill = target3;
			}
			else
			{
				m_gc.DetectRandomAlliance(this, true, out target3);
				if( target3!=null)
				{
					m_isSkill = true;
					m_targetSkill = target3;
				}
			}
			break;
		default:
			Debug.LogWarning("Index : "+m_index+" m_skillTargetType:"+m_skillTargetType);
			break;
		}
		
		m_gc.Stop_Timer(this.gameObject, "Trigger_Skill");
		m_gc.Start_Timer(this.gameObject, "Trigger_Skill", m_delaySkillRelax);
	}
	
	//Common Update
	protected override void Update()
	{
		// Per-frame order matters: freeze pauses the animation and skips the state machine, a
		// pending ForcePos is applied, effect ticks run, death is checked, and stun is applied
		// last so that it overrides whatever state this frame chose.
		if(IsAlive())
		{
			//Update Simple
			base.Update();
			
			if(m_effectApplier.Is_Freeze())
			{
				if(m_player.state.TimeScale!=0)
				{
					m_player.state.TimeScale = 0;
				}
			}
			else
			{
				m_sm.UpdateState();
				if(m_player.state.TimeScale==0)
				{
					m_player.state.TimeScale = TIME_SCALE_ANIMATION;
				}
			}
			
			//Force Pos
			if(m_isForcePos)
			{
				SetGroundPos(m_forcePos);
				m_moveC.Reset_CurrPos(m_forcePos);
				m_movePath.Reset_CurrPos(m_forcePos);
				
				Vector2 lastPos;
				if(IsAlliance())
				{
					lastPos = m_pathC.GetPos_AtLastPoint(0);
				}
				else
				{
					lastPos = m_pathC.GetPos_AtPoint(0);
				}
				
				m_movePath.ResetInfo(GetPos(), lastPos, Get_CurrentSpeed());
				
				m_isForcePos = false;
			}
			
			// Heal and damage-over-time run at most once per 0.2 s. The frame that ticks resets
			// the counter without adding that frame's time, so at 60 fps a tick comes about every
			// 13 frames.
			if(elapsedForTick>0.2f)
			{
				if(m_effectApplier.Is_Healing())
				{
					UpdateHeal(m_effectApplier.GetHPS());
				}
				
				if(m_effectApplier.Is_DamagedEffect())
				{
					UpdateDamage( m_effectApplier.GetDPS() );
				}
				
				elapsedForTick = 0;
			}
			else
			{
				elapsedForTick +=Time.deltaTime;
			}
			
			//Transite to STATE_DIE
			if( m_sm.GetState() != (int)STATE.DIE_REBIRTH && m_currentHp.IsLessEqual( new BTDouble(0) ) )
			{
				m_player.state.TimeScale = TIME_SCALE_ANIMATION;
				MakeDie();
			}
			
			//Stun has first priority
			if( m_effectApplier.Is_Stun() )
			{
				m_sm.TransferState( (int)STATE.STUN );
			}
		}
	}
	
#endregion
	
#region PublicInterface
	//Damage and Target
	public override void ApplyDamage(BTBaseActor attacker, int atkF, int atkJ, bool isMagic)
	{
		if( !IsAlive() )
		{
			return;
		}

		//20%
		if(m_species == Defs.SPECIES.ELF)
		{
			float rate = Random.Range(0f,1f);
			if(rate < 0.2f)
			{
				return;
			}
		}
		
		//Damage
		bool isDameged =false;
		BTDouble damage = new BTDouble(atkF, atkJ);

		if(isMagic)
		{
			if(!m_effectApplier.Is_Shield_Magic())
			{
				damage.Sub(m_defMagic);

				m_currentHp.Sub(damage);

				isDameged = true;
			}
		}
		else
		{
			if(!m_effectApplier.Is_Shield_Physic())
			{
				damage.Sub(m_defPhysic);
				m_currentHp.Sub(damage);
				
				isDameged = true;
			}
		}
		
		if(isDameged)
		{
			m_under_attacker = attacker;

			// Orcs switch to berserk once current hp falls below the threshold set in
			// ResetServantInfo; later hits only set the flag again.
			if(m_species==Defs.SPECIES.ORC && m_currentHp.IsLess(m_hpBerserk))
			{
				SetBerserkMode();
			}
		}
		
		Display_UnderAttack();
		ApplyHP();
		ApplyTarget(attacker);
	}

	// apply hp and count.
	private void ApplyHP()
	{
		//Applying Bar
		float hpRate = m_currentHp.GetHigh2Unit(m_firstUnitIndex);
		m_displayBar.SetHP(hpRate);

		//for pvp. count enemy's hp
		if(_isEnemyPVP)
		{
			float hpTotal = m_hp.GetHigh2Unit(m_firstUnitIndex);
			if(hpTotal == 0)
			{
				return;
			}
			
			// Turns remaining hp into a 0 to 1000 integer for the PVP display. For example, 1500
			// of 3000 gives 500.
			float countRate = hpRate/hpTotal*1000f;
			int damageIntegerRate = (int)countRate;
			
			BTValueChangeDetector.Instance.Detect_Value_Int(4100+_numPvpEnemy, damageIntegerRate);
		}
	}

	/// <summary>
	/// Damage-over-time path: it skips the shield, defence, dodge and retargeting steps that
	/// ApplyDamage runs.
	/// </summary>
	private void ApplyDamagePoison(BTDouble damageNum)
	{
		if( !IsAlive() )
		{
			return;
		}
	
		m_currentHp.Sub(damageNum);

		//Apply
		ApplyHP();
	}
	
	public void ApplyHeal( BTDouble healNum )
	{
		if( !IsAlive() )
		{
			return;
		}
		
		// Healing is added and then clamped to maximum hp, so overhealing cannot push the bar past
		// full.
		m_currentHp.Add(healNum);
		
		//Overflow
		if( m_currentHp.IsBigger(m_hp))
		{
			m_currentHp.AssignNumer(m_hp);
		}

		//Apply
		ApplyHP();
	}

	/// <summary>
	/// Returns missing hp (maximum minus current) as a new BTDouble, leaving both fields unchanged.
	/// </summary>
	public BTDouble GetSubHP()
	{
		BTDouble subHP = new BTDouble(m_hp);
		subHP.Sub(m_currentHp);
		
		return subHP;
	}
	
	//All capable Actor
	protected override void ApplyTarget(BTBaseActor attacker)
	{
		// Towers and heroes never pull this unit's aggro, and tower-like units never retarget
		// through damage.
		if(attacker == null)
		{
			return;
		}
		
		if(attacker.IsTower())
		{
			return;
		}
		
		if(BTGameController.Instance.IsHero(attacker))
		{
			return;
		}
		
		if( !m_isLikeTower && attacker != null)
		{
			
			// The game controller keeps the target table. With no target, the attacker becomes the
			// target. With a different target, the unit switches to the attacker only when the
			// current target is not targeting this unit back, so mutual duels are kept.
			BTBaseActor target = m_gc.GetMyTarget(this); //My Target
			
			//First
			if(target == null)
			{
				m_gc.SetMyTarget(this, attacker);
			}
			//Assigned
			else if(target != attacker)
			{
				BTBaseActor targetTheir = m_gc.GetMyTarget(target); //My Target
				
				if(targetTheir != this)
				{
					m_gc.SetMyTarget(this, attacker);
				}
			}
		}
	}

	public void ResetSpeed()
	{
		m_movePath.ResetSpeed(Get_CurrentSpeed() );
	}
	
	private void UpdateHeal( BTDouble hps )
	{
		BTDouble healNum = new BTDouble(hps);
		// The tick scales the per-second rate with RATE 200 and a one-unit downshift; Update runs
		// it about five times a second.
		int RATE = 200; // per 5f. (5f is existed because of Effect Module could update 5 times per sec.)
		healNum.Multiple( RATE );
		healNum.ShiftUnitDown(1);

		ApplyHeal(healNum);
	}
	
	private void UpdateDamage( BTDouble dps )
	{
		BTDouble damageNum = new BTDouble(dps);
		int RATE = 200; // per 5f. (5f is existed because of Effect Module could update 5 times per sec.)
		damageNum.Multiple(RATE);
		damageNum.ShiftUnitDown(1);

		ApplyDamagePoison( damageNum );
	}
	
	public BTTowerGuard GetTowerGuard()
	{
		return m_tower;
	}

	public bool IsGuard()
	{
		return m_isGuard;
	}

	/// <summary>
	/// Raises a notification that guard units read in BIRTH_TRACK or IDLE.
	/// MINION_BIRTH_POINT_CHANGED makes them walk back to their guard point.
	/// </summary>
	public void NotifyTo( Defs.KIND_NOTIFY noti)
	{
		m_notiTrigger.SetOn(noti, 1f);	
	}

	/// <summary>
	/// Immediate version of ForcePos: it moves the unit and both movers, then points the path at
	/// the end this side walks toward. Allies head for the last point, enemies for point 0.
	/// </summary>
	public void MoveInstantly( Vector2 pos )
	{
		SetGroundPos(pos);
		m_moveC.Reset_CurrPos(pos);
		m_movePath.Reset_CurrPos(pos);
		
		Vector2 lastPos;
		if(IsAlliance())
		{
			lastPos = m_pathC.GetPos_AtLastPoint(0);
		}
		else
		{
			lastPos = m_pathC.GetPos_AtPoint(0);
		}
		
		m_movePath.ResetInfo(GetPos(), lastPos, Get_CurrentSpeed());
	}
#endregion

#region POS
	/// <summary>
	/// Finds a standing spot beside the target on this unit's side, spaced by both radii, with a
	/// random vertical jitter within m_boxHeight. For example, with self at x=0, target at x=100
	/// and radii 10 and 12, the spot is x=78.
	/// </summary>
	public Vector2 GetPosFront(BTBaseActor target)
	{
		//Left Or Right
		Vector2 myPos = GetPos();
		Vector2 targetPos = target.GetPos();
		
		Vector2 posFront = targetPos;
		
		//Direction
		float space = m_radiusSelf + target.m_radiusSelf;
		
		if(myPos.x < targetPos.x)
		{
			posFront.x -= space;
		}
		else
		{
			posFront.x += space;
		}
		
		//height
		float adjustZ = Random.Range(-1*m_boxHeight, m_boxHeight);
		posFront.y += adjustZ;
		
		return posFront;
	}

	public int GetLastPointIndex()
	{
		
		return m_movePath.GetLastPointIndex( GetPos() );
	}

	/// <summary>
	/// Ignored by units immune to forced moves; otherwise the move is stored and carried out by the
	/// next Update.
	/// </summary>
	public override void ForcePos(Vector2 forcePos)
	{
		if(m_isImmunForceMove)
		{
			return;
		}
		
		m_isForcePos = true;
		m_forcePos = forcePos;
	}

	public Vector2 GetPosAttack()
	{
		Vector2 posMinion = GetPos();
		Vector2 posAttack;
		if(IsLeft())
		{
			posAttack = new Vector2(posMinion.x - m_pointAttack.x, posMinion.y + m_pointAttack.y);
		}
		else
		{
			posAttack = new Vector2(posMinion.x + m_pointAttack.x, posMinion.y + m_pointAttack.y);
		}

		return posAttack;
	}

	/// <summary>
	/// Gets the local position shield. in other words, get shield posiotion from body center.
	/// </summary>
	/// <returns>The local position shield.</returns>
	public Vector2 GetLocalPos_PhysicShield()
	{
		// The shield bone's offset is mirrored in x when the skeleton faces left, so effects line
		// up with the flipped sprite.
		if(IsLeft())
		{
			Vector2 posShieldTemp = m_posShield;
			posShieldTemp.x = m_posShield.x*-1;
			return posShieldTemp;
		}
		else
		{
			return m_posShield;
		}
	}

	public Vector2 GetLocalPos_HpBar()
	{
		return m_posHpBar;
	}

	public virtual int GetEffectSize()
	{
		if(m_isDungeonBoss)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Guards move on a straight-line mover rather than the path; callers re-aim it by calling this
	/// again.
	/// </summary>
	private void MoveToGuard( Vector2 pos, float speed )
	{
		//Out Array
		m_moveC.InitInfo(GetPos(), pos, speed);
	}

	public void SetGuardPos( float xx, float yy )
	{
		m_logicPos_local.x = xx;
		m_logicPos_local.y = yy;
	}

	/// <summary>
	/// The guard point is the tower's road position plus the local offset from SetGuardPos. It
	/// needs m_tower, so it is only meaningful for guards.
	/// </summary>
	public Vector2 GetGuardPos()
	{
		Vector2 posBase = m_tower.GetRoadPos();
		posBase.x += m_logicPos_local.x;
		posBase.y += m_logicPos_local.y;

		return posBase;
	}
	
	public void SetOffsetPath( Vector2 offset)
	{
		m_initOffsetPath = offset;
	}
#endregion	
#region Check
	/// <summary>
	/// Every caller in this class passes m_target, so the detectability, range and enemy checks all
	/// concern the current target.
	/// </summary>
	private bool IsStillAttackable(BTBaseActor enemy)
	{
		if( m_target != null && m_gc.IsEnemy(this, enemy) && m_target.isDetectable() && IsOnMyArea(m_target, false) )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Keeps the detected target between frames. With none, it searches minions, or facilities for
	/// tower-like units. With one, it drops the target once it is hidden, out of detect reach or no
	/// longer an enemy, and returns null on the frame it drops it.
	/// </summary>
	protected override BTBaseActor DetectEnemy()
	{
		//detect
		if(!m_targetDetected)
		{
			BTBaseActor target=null;
			if(!m_isLikeTower)
			{
				if(m_gc.DetectEnemyMinion(this, out target) )
				{
					m_targetDetected = target;
				}
			}
			else if(m_gc.DetectFacility(this, out target) )
			{
				m_targetDetected = target;
			}
		}
		else //check
		{
			bool isOn_reach = IsOn_reachDetect(m_targetDetected);

			if( !m_targetDetected.isDetectable() || !isOn_reach || !m_gc.IsEnemy(this, m_targetDetected))
			{
				m_targetDetected = null;
			}
		}
		
		return m_targetDetected;
	}

	/// <summary>
	/// Melee hit test for the facing side only; Run_Attack uses it to decide whether a non-multi
	/// strike connects.
	/// </summary>
	public override bool IsOverlap_attackCircle_enemyCircle(BTBaseActor target)
	{
		//My
		Vector2 posMinion = GetPos();
		Vector2 posAttack;
		if(IsLeft())
		{
			posAttack = new Vector2(posMinion.x - m_pointAttack.x, posMinion.y + m_pointAttack.y);
		}
		else
		{
			posAttack = new Vector2(posMinion.x + m_pointAttack.x, posMinion.y + m_pointAttack.y);
		}
		
		//His
		Vector2 posHis = target.GetPos();
		float rHis = target.m_radiusSelf;

		//Return
		bool isOverlapped = Formula.OverlapCircle_inCircle(posAttack, m_radiusAttack, posHis, rHis);
		
		return isOverlapped;
	}


	/// <summary>
	/// Rangers only need the target within detect reach. Melee units test attack circles on both
	/// sides, whatever their facing. During a dash the radius shrinks by 8 (for example 20 to 12),
	/// so the dash stops slightly inside real hit range and Run_Attack's full-radius check still
	/// connects after small drift.
	/// </summary>
	public bool IsOnMyArea( BTBaseActor target, bool isForDash )
	{
		if(m_isRanger)
		{
			return IsOn_reachDetect(target);
		}
		else
		{
			//My
			Vector2 posMinion = GetPos();
			Vector2 posAttackLeft = new Vector2(posMinion.x - m_pointAttack.x, posMinion.y + m_pointAttack.y);
			Vector2 posAttackRight = new Vector2(posMinion.x + m_pointAttack.x, posMinion.y + m_pointAttack.y);
			
			float rHis = m_radiusAttack;
			if(isForDash)
			{
				rHis = Mathf.Max(0,rHis-8);
			}
			//His
			Vector2 posHis = target.GetPos();
			float rMy = target.m_radiusSelf;
			
			//Return
			bool IsOverlappedLeft = Formula.OverlapCircle_inCircle(posAttackLeft, rHis, posHis, rMy);
			if(IsOverlappedLeft)
			{
				return true;
			}
			else
			{
				bool IsOverlappedRight = Formula.OverlapCircle_inCircle(posAttackRight, rHis, posHis, rMy);
				
				return IsOverlappedRight;
			}
		}
	}
#endregion
	
#region STATE
	/// <summary>
	/// Starts a unit prepared by ResetServantInfo: immovable units go straight to IDLE, and the
	/// rest go through BIRTH.
	/// </summary>
	public void TransiteSpawn()
	{
		if(m_isNotMove)
		{
			m_sm.TransferState( (int)STATE.IDLE );
		}
		else
		{
			m_sm.TransferState( (int)STATE.BIRTH );
		}
	}

	private void EnterStateNone(){}
	private void ExitStateNone(){}

	/// <summary>
	/// Guards skip the birth delay; other units wait 0.1 s on the delay_birth timer before
	/// UpdateStateBirth lets them move.
	/// </summary>
	private void EnterStateBirth()
	{				

		m_isBirthStart = true;

		//No Birth Anim
		if(m_isGuard)
		{
			m_isBirthDone = true;
		}
		else
		{
			m_gc.Start_Timer(this.gameObject, "delay_birth", 0.1f); //did not apply 1frame animation
		}
	}

	private void delay_birth()
	{
		m_isBirthDone = true;
	}

	private void UpdateStateBirth()
	{
		if(m_isBirthDone)
		{
			if(m_isGuard)
			{
				m_sm.TransferState( (int)STATE.BIRTH_TRACK );
			}
			else
			{
				m_sm.TransferState( (int)STATE.RUN );
			}


			return;
		}
	}

	/// <summary>
	/// Guards walk to their guard point after birth and after a birth-point change.
	/// </summary>
	private void EnterStateBirthTrack()
	{
		m_player.state.SetAnimation(0, "mv", true);
		
		if(m_isGuard)
		{
			Vector2 posGuard = GetGuardPos();
			MoveToGuard(posGuard, Get_CurrentSpeed());
		}
	}
	
	private void UpdateStateBirthTrack()
	{
		if(m_isGuard)
		{
			BTBaseActor target;
			m_gc.DetectEnemyMinion(this, out target);
			// Guards engage only enemies inside the tower's limited reach, not everything they can
			// detect.
			if(target!=null && m_tower.IsReachLimitedOn(target))
			{
				m_target = target;
				m_sm.TransferState( (int)STATE.ATTACK );
				return;
			}

			Defs.KIND_NOTIFY noti;
			bool isNoti = m_notiTrigger.Check(out noti);
			if(isNoti)
			{
				m_notiTrigger.SetOff();
				
				switch(noti)
				{
				case Defs.KIND_NOTIFY.MINION_BIRTH_POINT_CHANGED:
					Vector2 posGuard = GetGuardPos();
					MoveToGuard(posGuard, Get_CurrentSpeed());
					return;
				}
			}

			//Move
			Vector2 pos;
			bool signIsLeft;
			bool isRotate;
			// Each step takes the mover's next position, flips the sprite when the direction
			// turns, and feeds the position back as the new start.
			bool IsFinished = m_moveC.Calc_NextPos(out pos, out signIsLeft, out isRotate);
			if(isRotate)
			{
				m_player.skeleton.FlipX = signIsLeft;
			}
		
			SetGroundPos(pos);
			m_moveC.Reset_CurrPos(pos);
			
			if(IsFinished)
			{
				m_sm.TransferState( (int)STATE.IDLE );
			}
		}
	}
	
	/// <summary>
	/// Mobile units flip their facing every 3 to 5 seconds while idle; EndState_idle stops that
	/// timer.
	/// </summary>
	private void StartState_idle()
	{
		m_player.state.SetAnimation(0, "idle", true);
		
		//Start Ani_idle timer
		if(!m_isNotMove)
		{
			m_gc.Start_Timer(this.gameObject, "Ani_idle", Random.Range(3f,5f), true);
		}
	}
	
	private void Ani_idle()
	{
		m_player.skeleton.FlipX = !m_player.skeleton.FlipX;
	}
	
	private void UpdateState_idle()
	{
		//Skill has first priority // for provoke unit on road
		if(m_isSkill)
		{
			m_sm.TransferState( (int)STATE.SKILL );
			return;
		}
		else
		{
			BTBaseActor target;
			if(m_isNotMove)
			{
				m_gc.DetectAnyAttackableEnemy(this, out target);
			}
			else
			{
				m_gc.DetectEnemyMinion(this, out target);
			}
			
			if(target != null)
			{
				m_target = target;
				m_sm.TransferState( (int)STATE.ATTACK );
				return;
			}
		}
		
		if(m_isGuard)
		{
			Defs.KIND_NOTIFY noti;
			bool isNoti = m_notiTrigger.Check(out noti);
			if(isNoti)
			{
				m_notiTrigger.SetOff();
				
				switch(noti)
				{
				case Defs.KIND_NOTIFY.MINION_BIRTH_POINT_CHANGED:
					m_sm.TransferState( (int)STATE.BIRTH_TRACK );
					break;
				}
			}
		}
		else
		{
			if(!m_isNotMove)
			{
				m_sm.TransferState( (int)STATE.RUN );
			}
			return;
		}
	}
	
	private void EndState_idle()
	{
		//Stop Ani_idle timer
		if(!m_isNotMove)
		{
			m_gc.Stop_Timer(this.gameObject, "Ani_idle");
		}					
	}
	
	/// <summary>
	/// Allies run toward the path's last point and enemies toward point 0, so the two sides cross
	/// the same path in opposite directions.
	/// </summary>
	private void StartState_run()
	{
		m_player.state.SetAnimation(0, "mv", true);
		
		Vector2 lastPos;
		if(IsAlliance())
		{
			lastPos = m_pathC.GetPos_AtLastPoint(0);
		}
		else
		{
			lastPos = m_pathC.GetPos_AtPoint(0);
		}
		
		m_movePath.ResetInfo(GetPos(), lastPos, Get_CurrentSpeed());
	}
	
	/// <summary>
	/// The order matters: a pending skill first, then a detected enemy, then one path step; IDLE
	/// follows when the path is finished.
	/// </summary>
	private void UpdateState_run()
	{
		//Skill has first priority
		if(m_isSkill)
		{
			m_sm.TransferState( (int)STATE.SKILL );
			return;
		}
		else
		{
			//Detect Enemy
			BTBaseActor target = DetectEnemy();
			
			if(target!=null)
			{
				m_target = target;
				m_sm.TransferState( (int)STATE.ATTACK );
				return;
			}
		}

		Vector2 pos;
		bool signIsLeft;
		bool isRotate;
		bool IsFinished = m_movePath.Calc_NextPos(out pos, out signIsLeft, out isRotate);
		if(isRotate)
		{
			m_player.skeleton.FlipX = signIsLeft;
		}
		
		SetGroundPos(pos);
		m_movePath.Reset_CurrPos(pos);
		
		if(IsFinished)
		{
			m_sm.TransferState( (int)STATE.IDLE );
		}
	}

	/// <summary>
	/// Units without a basic attack fall back to IDLE; others reset the attack machine, whose NONE
	/// state forwards at once to DASH or RELAX.
	/// </summary>
	private void StartState_attack()
	{
		//Not Have Attack
		if(!m_hasBasicAttack)
		{
			m_player.state.SetAnimation(0, "idle", true);
			m_sm.TransferState( (int)STATE.IDLE );
		}
		else
		{
			m_hubo_target = null;
			
			m_smAttack.TransferState( (int)STATE_ATTACK.NONE );
		}
	}
	
	private void UpdateState_attack()
	{
		//Skill has first priority
		if(m_isSkill && !m_isAtkAnimating)
		{
			m_sm.TransferState( (int)STATE.SKILL );
		}
		else
		{
			m_smAttack.UpdateState();
		}
	}
	
	private void EndState_attack()
	{
		m_target = null;
		m_hubo_target = null;
		m_smAttack.TransferState( (int)STATE_ATTACK.NONE );
	}

	private void StartState_Skill()
	{
		m_isSkillAnimating = false;
	}
	
	/// <summary>
	/// The first update starts the skill. The state then waits until HandleEnd clears
	/// m_isSkillAnimating before returning to IDLE; a refused skill returns to IDLE at once.
	/// </summary>
	private void UpdateState_Skill()
	{
		//Change State
		if(!m_isSkill)
		{
			if(!m_isSkillAnimating)
			{
				m_sm.TransferState( (int)STATE.IDLE );
			}

			return;
		}
		
		//Play Skill
		bool isPlayed = PlaySkill();

		//Check Played
		if(isPlayed) //already played in calls
		{
			m_isSkill = false;
			m_isSkillAnimating = true;
		}
		else
		{
			m_isSkill = false;
			m_sm.TransferState( (int)STATE.IDLE );
		}
	}

	private void EndtState_Skill()
	{

	}

	/// <summary>
	/// Limit skill play count
	/// </summary>
	/// <returns><c>true</c>, if skill was played, <c>false</c> otherwise.</returns>
	private bool PlaySkill()
	{
		if(!IsAlive())
		{
			return false;
		}

		// check skill count limit
		if(m_index==26)
		{
			if(m_countPlaySkill >= 10)
			{
				return false;
			}
		}
		else if(m_index==31)
		{
			if(m_countPlaySkill >= 20)
			{
				return false;
			}
		}

		if(m_hasSkill2)
		{
			// The upper bound of the int Random.Range is exclusive, so the value is 0..interval
			// and skill_2 plays only on 0. For example, an interval of 3 gives skill_2 a 25%
			// chance.
			int rand = Random.Range(0, m_skill2ndInterval + 1);
			if(rand != 0)
			{
				m_player.state.SetAnimation(0, "skill_1", false);
			}
			else
			{
				m_player.state.SetAnimation(0, "skill_2", false);
			}
		}
		else
		{
			m_player.state.SetAnimation(0, "skill_1", false);
		}
		
		m_countPlaySkill += 1;
		
		GetComponent<AudioSource>().PlayOneShot(m_sound_skill);
		return true;
	}
	
	/// <summary>
	/// Freeze and stun both clear attack flags, so the unit starts its attack sequence fresh after
	/// recovering.
	/// </summary>
	private void StartState_Freeze()
	{
		m_player.state.SetAnimation(0, "idle", false);
		
		m_isAtkAnimating = false;
		m_isRelaxForAttack = false;
		
	}

	/// <summary>
	/// Recovery returns guards to their guard walk, immovable units to IDLE and the rest to RUN.
	/// </summary>
	private void UpdateState_Freeze()
	{
		if(!m_effectApplier.Is_Freeze())
		{
			if(m_isGuard)
			{
				m_sm.TransferState( (int)STATE.BIRTH_TRACK );
			}
			else if(m_isNotMove)
			{
				m_sm.TransferState( (int)STATE.IDLE );
			}
			else
			{
				m_sm.TransferState( (int)STATE.RUN );
			}
			return;
		}
	}

	
	private void StartState_Stun()
	{
		m_player.state.SetAnimation(0, "idle", true);
		
		m_isAtkAnimating = false;
		m_isRelaxForAttack = false;
		
	}
	
	private void UpdateState_Stun()
	{
		if(!m_effectApplier.Is_Stun())
		{
			if(m_isGuard)
			{
				m_sm.TransferState( (int)STATE.BIRTH_TRACK );
			}
			else if(m_isNotMove)
			{
				m_sm.TransferState( (int)STATE.IDLE );
			}
			else
			{
				m_sm.TransferState( (int)STATE.RUN );
			}
			return;
		}
	}

	private void StartState_Die()
	{
		//제거. 플레이어 체력 0 -> PVP 전투 승리.
		if(_isEnemyPVP)
		{
			BTValueChangeDetector.Instance.Detect_Value_Int(4200+_numPvpEnemy, 2);
		}
	}

	/// <summary>
	/// A reviving undead waits 3 s hidden; Do_Rebirthing then restores its look and, 0.1 s later,
	/// Do_Rebirth restarts it through BIRTH.
	/// </summary>
	private void StartState_DieRebirth()
	{
		m_gc.Start_Timer(this.gameObject, "Do_Rebirthing", 3f);
	}

	private void Do_Rebirthing()
	{
		if(m_isHideUnit)
		{
			SetCloaking(true);
			m_player.skeleton.SetColor(new Color(1f,1f,1f,0.5f));
		}
		else
		{
			m_player.skeleton.SetColor(Color.white);
		}
		m_player.state.SetAnimation(0, "idle", false);

		m_gc.Start_Timer(this.gameObject, "Do_Rebirth", 0.1f);
	}
	
	private void Do_Rebirth()
	{
		m_sm.TransferState((int)STATE.BIRTH);

		SetCloaking(false);
		ApplyHP();
	}
	
	/// <summary>
	/// Kills the unit. The stun or freeze check must run before the effect reset, since only that
	/// captured value decides rebirth. The rebirth path returns early, so the unit stays registered
	/// and skips RealDie.
	/// </summary>
	public void MakeDie( bool notAllowRebirth=false )
	{
		m_currentHp.AssignIntNum(0);
		bool wasStunOrFreeze = m_effectApplier.Is_Stun() || m_effectApplier.Is_Freeze();
		m_effectApplier.Reset();
		GetComponent<AudioSource>().PlayOneShot(m_sound_die);
		
		m_target = null;
		m_hubo_target = null;
		
		//Pre In Attack State
		m_smAttack.TransferState((int)STATE_ATTACK.NONE);
		
		//Ani Die
		m_player.state.SetAnimation(0, "die", false);
		
		//Alpha
		m_player.skeleton.a = 0.65f;

		if( !notAllowRebirth && !wasStunOrFreeze && m_species == Defs.SPECIES.UNDEAD && _isNecromenserUnit == false)
		{
			// Random.Range(-2,1) is above 0 with probability 1/3, which is the chance that an
			// eligible undead revives.
			float rate = Random.Range(-2f,1f);
			
			if(rate>0)
			{
				m_sm.TransferState((int)STATE.DIE_REBIRTH);	
				m_isRebirthing = true;

				SetCloaking(true);
				// The revived unit's hp is maximum hp scaled by 500 with a one-unit downshift,
				// using the same BTDouble rate scale as berserk and skills.
				m_currentHp.AssignNumer(m_hp);
				m_currentHp.Multiple(500); // rate
				m_currentHp.ShiftUnitDown(1);
				return;
			}
			else
			{
				m_sm.TransferState((int)STATE.DIE);
			}
		}
		else
		{
			m_sm.TransferState((int)STATE.DIE);
		}
		
		// Guards are removed from their tower; other units are queued with the game controller
		// through ReserveReborn.
		if(m_isGuard)
		{
			m_tower.RemoveGuard(this);
		}
		else
		{
			m_gc.ReserveReborn(this);
		}
		
		RealDie(1.0f);
	}
	
	/// <summary>
	/// Removes the unit at once with no sound, no animation and no rebirth roll, and with a RealDie
	/// delay of 0.
	/// </summary>
	public void DeleteMinion()
    {
		m_sm.TransferState((int)STATE.DIE);
		
		if(m_isGuard)
		{
			m_tower.RemoveGuard(this);
		}
		else
		{
			m_gc.ReserveReborn(this);
		}

		RealDie(0.0f);
    }
	
	/// <summary>
	/// Immovable units skip the dash and wait in RELAX for targets to come into range.
	/// </summary>
	private void StartAttackState_none()
	{
		if(m_isNotMove)
		{
			m_smAttack.TransferState( (int)STATE_ATTACK.RELAX );
		}
		else
		{
			m_smAttack.TransferState( (int)STATE_ATTACK.DASH );
		}
	}

	private void StartAttackState_dash()
	{
		//Not Have Attack
		if(m_isNotMove)
		{
			m_smAttack.TransferState( (int)STATE_ATTACK.RELAX );
			return;
		}
		
		m_player.state.SetAnimation(0, "mv", true);
		
		// Guards chase on the straight-line mover toward the target's front spot, and
		// TickForDelay(1.0f) sets the interval after which UpdateAttackState_dash re-aims at the
		// moving target.
		if(m_isGuard)
		{
			Vector2 posTarget = GetPosFront(m_target);
			MoveToGuard(posTarget, Get_CurrentSpeed());
			TickForDelay(1.0f); //1 sec
		}
		else
		{
			m_moveTrack.InitInfo(Get_CurrentSpeed());
		}
	}
	
	/// <summary>
	/// Guards strike once within range and otherwise follow the mover. Other units check their
	/// target, then prefer a provoking enemy, then the weakest enemy for rangers, then the closest
	/// enemy. With no candidate they leave ATTACK; otherwise they step toward the target's front
	/// spot.
	/// </summary>
	private void UpdateAttackState_dash()
	{
		if(m_isGuard)
		{
			//Move
			Vector2 pos;
			bool signIsLeft;
			bool isRotate;
			bool isFinished = m_moveC.Calc_NextPos(out pos, out signIsLeft, out isRotate);
			if(isRotate)
			{
				m_player.skeleton.FlipX = signIsLeft;
			}
			SetGroundPos(pos);
			
			//Detect
			if(IsOnMyArea(m_target, true))
			{
				m_smAttack.TransferState((int)STATE_ATTACK.ATTACK );
				return;
			}
			
			// The mover's start is only advanced while the move is unfinished, so a finished guard
			// stays put at its spot.
			if(!isFinished)
			{
				m_moveC.Reset_CurrPos(pos);
			}
			
			//Reset LastTarget
			if(TickForUpdate(Time.deltaTime) )
			{
				Vector2 posTarget = GetPosFront(m_target);
				MoveToGuard(posTarget, Get_CurrentSpeed());
			}
		}
		else
		{
			//0 Already Have
			if(m_target)
			{
				if(m_target.isDetectable())
				{
					bool isOn_reach = IsOn_reachDetect(m_target);
				
					if(isOn_reach)
					{
						m_hubo_target = m_target;
					}
					else
					{
						m_target = null;
						m_hubo_target = null;
					}
				}
				else
				{
					m_target = null;
					m_hubo_target = null;
				}
			}
			
			//1 Provokie Minon
			if(!m_isProvoke && !m_isLikeTower && !m_isDungeonBoss)
			{
				BTBaseActor targetProvoked = m_gc.DetectProvokeEnemyMinion(this);

				if(targetProvoked!=null)
				{
					//dash toward
					m_hubo_target = targetProvoked;
				}
				else if(m_isRanger) //2 Ranger must attack first unit on the road
				{
					BTBaseActor target;
					m_gc.DetectWeekestEnemy(this, out target);

					if(target!=null)
					{
						m_hubo_target = target;
					}
				}
			}

			//3 NearEnemy
			Vector2 myPos = GetPos();
			BTBaseActor targetNear;
			if(m_hubo_target == null)
			{
				bool is_exist = false;
				if(m_isLikeTower)
				{
					is_exist = m_gc.DetectClosestFacility(this, out targetNear);
				}
				else
				{
					is_exist = m_gc.DetectClosestEnemy(this, out targetNear, null);
				}

				if(is_exist)
				{
					m_hubo_target = targetNear;
					m_target = m_hubo_target;
				}
				else
				{	
					if(m_isNotMove)
					{
						m_sm.TransferState( (int)STATE.IDLE );
					}
					else
					{
						m_sm.TransferState( (int)STATE.RUN );
					}
					return;
				}
			}
			else
			{
				bool isAttackable = IsOnMyArea(m_hubo_target, true);
				
				if(isAttackable)
				{
					m_target = m_hubo_target;
					
					// In range but still cooling down from the last strike: it waits in RELAX with
					// the idle animation instead of striking.
					if(m_isRelaxForAttack)
					{
						m_smAttack.TransferState((int)STATE_ATTACK.RELAX );

						m_player.state.SetAnimation(0, "idle", true);
					}
					else
					{
						m_smAttack.TransferState((int)STATE_ATTACK.ATTACK );
					}
					
					return;
				}
				else
				{
					Vector2 target = GetPosFront(m_hubo_target);
					Vector2 pos;
					m_moveTrack.CalcPos(myPos, target, out pos);
					
					HeadToTarget(m_hubo_target);
					SetGroundPos(pos);

					// Reaching the end of the track or touching the target also counts as arrival,
					// so the unit strikes even if the range circle check has not passed.
					if(m_moveTrack.IsReachedEnd() || IsOverlap(m_hubo_target) )
					{
						m_target = m_hubo_target;
						m_smAttack.TransferState((int)STATE_ATTACK.ATTACK );
						return;
					}
				}
			}
		}
	}

	private void StartAttackState_relax()
	{
	}
	private void Delay_Relax()
	{
		m_isRelaxForAttack = false;
	}

	/// <summary>
	/// Waits until the attack animation has ended and the Delay_Relax cooldown has cleared. It then
	/// re-checks provoke, hero and ranger targets and chooses to strike again, return to guard, go
	/// idle or dash.
	/// </summary>
	private void UpdateAttackState_relax()
	{
		if(m_isAtkAnimating == false)
		{
			// Hide units re-cloak at half alpha between strikes; StartAttackState_attack reveals
			// them again.
			if (m_isHideUnit)
			{
				SetCloaking(true);
				m_player.skeleton.a = 0.5f;
			}
			
			if(m_isRelaxForAttack == false)
			{
				//Provoke Second Check, who get into reach first
				if(!m_isProvoke && !m_isLikeTower && !m_isDungeonBoss)
				{
					BTBaseActor target = m_gc.DetectProvokeEnemyMinion(this);
					
					//1 Provoke
					if(target!=null)
					{
						m_gc.SetMyTarget(this, target);
					}
					//2 Hero
					else
					{
						// Heroes are dropped as targets at this point and a fresh DetectEnemy
						// result replaces them.
						if(BTGameController.Instance.IsHero(m_target))
						{
							m_targetDetected = null;
							m_target =  DetectEnemy();
						}
						//3 Ranger
						else
						{
							//Ranger Check in reach area newly
							if(m_isRanger)
							{
								BTBaseActor target2;
								m_gc.DetectWeekestEnemy(this, out target2);
								if(target2!=null)
								{
									m_hubo_target = target2;
								}
							}
						}
					}
				}
				
				//Dash - Relax animation is gliding. so dash not bug
				if( IsStillAttackable(m_target) )
				{
					m_smAttack.TransferState((int)STATE_ATTACK.ATTACK );
				}
				//4 Guard
				else if(m_isGuard)
				{
					m_sm.TransferState( (int)STATE.BIRTH_TRACK );
					
					return;
				}
				else
				{
					if(m_isNotMove)
					{
						m_sm.TransferState((int)STATE.IDLE );
					}
					else
					{
						m_smAttack.TransferState((int)STATE_ATTACK.DASH );
					}
				}
				return;
			}
		}
	}

	/// <summary>
	/// The cooldown after a strike is the DB delay with a 0.7 s floor; berserk orcs always use 0.7.
	/// For example, 1.5 gives 1.5, 0.4 gives 0.7, and a berserk unit gets 0.7.
	/// </summary>
	protected override float GetRelaxDuration()
	{
		if(IsBerserkMode())
		{
			return 0.7f;
		}
		
		return Mathf.Max(0.7f, m_durationRelax);
	}

	private void StartAttackState_attack()
	{
		if( m_isHideUnit )
		{
			SetCloaking(false);
			m_player.skeleton.a = 1f;
		}
	}
	
	/// <summary>
	/// Each entry into this sub-state makes one strike. Losing the target sends the unit to guard
	/// walk, IDLE or DASH; otherwise it faces the target and either explodes (bomb units) or
	/// punches and starts the cooldown.
	/// </summary>
	private void UpdateAttackState_attack()
	{
		if( IsStillAttackable(m_target) == false)
		{
			if(m_isGuard)
			{
				m_sm.TransferState( (int)STATE.BIRTH_TRACK );
			}
			else if(m_isNotMove)
			{
				m_sm.TransferState( (int)STATE.IDLE );
			}
			else
			{
				m_smAttack.TransferState( (int)STATE_ATTACK.DASH);
			}
			
			//Init
			m_target = null;
			m_hubo_target = null;
			
			return;
		}
		
		HeadToTarget(m_target);

		if(m_isBombman)
		{
			m_targetSkill = m_target;
			Run_BombManSkill();
			// Bomb units die by exploding, with rebirth disallowed.
			MakeDie(true);
		}
		else
		{
			PlayPunch();
			
			m_isAtkAnimating = true;
			m_isRelaxForAttack = true;
			
			float delay = GetRelaxDuration();
			
			// The cooldown timer is restarted, so only the latest strike's cooldown clears
			// m_isRelaxForAttack.
			m_gc.Stop_Timer(this.gameObject, "Delay_Relax");
			m_gc.Start_Timer(this.gameObject, "Delay_Relax", delay);

			m_smAttack.TransferState( (int)STATE_ATTACK.RELAX );
		}
	}
	
	/// <summary>
	/// Plaies the punch.
	/// </summary>
	public void PlayPunch()
	{
		if(!IsAlive())
		{
			return;
		}

		//Stiff !! Animation is faster than Texture for Shild But Same for HP because of Repeated Shild Anim 
		GetComponent<AudioSource>().PlayOneShot(m_sound_punch);
		
		//Ready for Attack
		m_player.state.SetAnimation(0, "attack", false);
	}

	/// <summary>
	/// The sprite faces left (FlipX true) when the target is at a smaller x.
	/// </summary>
	protected void HeadToTarget(BTBaseActor aActor)
	{
		if(aActor)
		{
			Vector2 his = aActor.GetPos();
			
			Vector2 myPos = GetPos();
			
			bool signIsLeft = (myPos.x > his.x);
			m_player.skeleton.FlipX = signIsLeft;
		}
	}

	public bool IsLeft()
	{
		return m_player.skeleton.FlipX;
	}

	public void SetHead(bool isLeft)
	{
		if(isLeft)
		{
			m_player.skeleton.FlipX = true;
		}
		else
		{
			m_player.skeleton.FlipX = false;
		}
	}
	
	/// <summary>
	/// Fires one projectile from the rp bone, mirrored when facing left, with current attack. When
	/// the pool is empty it loads two more and reuses one.
	/// </summary>
	public void Run_Range()
	{
		if(m_target)
		{
			Vector2 pos = GetPos();
			Vector2 local = m_posRangeSpawn;
			if(m_player.skeleton.FlipX)
			{
				local.x = -1f*local.x;
			}
			
			Vector2 posTotal = pos + local;
			
			//Pool
			BTWeapon skill = m_skillPool.ReuseItem(m_rangeIndex);
			if(skill==null)
			{
				ChargeRangePool(2);
				skill = m_skillPool.ReuseItem(m_rangeIndex);
			}
			
			skill.gameObject.SetActive(true);

			int atkF, atkJ;

			Get_CurrentAtkFJ(out atkF, out atkJ);

			skill.SetAtk(atkF, atkJ, 0);
			skill.ResetInfo(m_target, this, posTotal);
		}
	}
	
	/// <summary>
	/// Multi-attack units hit the area through Attack_Broad without needing a target; single-target
	/// units hit only when their circle overlaps the target.
	/// </summary>
	public void Run_Attack()
	{	
		if(m_isMultiAttack)
		{
			m_gc.Attack_Broad(this, m_atkF, m_atkJ, m_isMagicAtk);	
		}
		else
		{
			if(m_target!=null)
			{
				if( IsOverlap_attackCircle_enemyCircle(m_target) )
				{
					m_gc.Attack_Direct(this, m_target, m_atkF, m_atkJ, m_isMagicAtk);
				}
			}
		}		
	}
	
	/// <summary>
	/// Launches the first skill from the sp1 bone at m_targetSkill if it is still alive. Its attack
	/// is current attack scaled by m_skillValue with a one-unit downshift, and m_skillVal2 is
	/// passed through unchanged.
	/// </summary>
	public void Run_Skill()
	{
		if(m_targetSkill!=null && m_targetSkill.IsAlive() )
		{
			//Position
			Vector2 posMy = GetPos();
			Vector2 local_sp1 = m_posSkill0;
			
			//IsLeft
			if(m_player.skeleton.FlipX)
			{
				local_sp1.x = -1f*local_sp1.x;
			}
			
			Vector2 posOffset = posMy + local_sp1;
			
			//Do Each Skill
			BTWeapon skill = m_skillPool.ReuseItem(m_skillIndex);
			if(skill==null)
			{
				ChargeSkillPool();
				skill = m_skillPool.ReuseItem(m_skillIndex);
			}
			
			skill.gameObject.SetActive(true);
			
			BTDouble atk = new BTDouble(Get_CurrentAtk());
			atk.Multiple(m_skillValue);
			atk.ShiftUnitDown(1);
			int finF, finJ;
			atk.GetIntNum_jiSu(out finF, out finJ);
			
			skill.SetAtk(finF, finJ, m_skillVal2);
			skill.ResetInfo(m_targetSkill, this, posOffset);
		}
	}
	
	/// <summary>
	/// Same as Run_Skill, but uses the second skill's index, value and second value.
	/// </summary>
	public void Run_Skill2()
	{
		if(m_targetSkill!=null && m_targetSkill.IsAlive() )
		{
			//Position
			Vector2 posMy = GetPos();
			Vector2 local_sp1 = m_posSkill0;
			
			//IsLeft
			if(m_player.skeleton.FlipX)
			{
				local_sp1.x = -1f*local_sp1.x;
			}
			
			Vector2 posOffset = posMy + local_sp1;
			
			//Do Each Skill
			BTWeapon skill = m_skillPool.ReuseItem(m_skill2ndIndex);
			if(skill==null)
			{
				ChargeSkill2ndPool();
				skill = m_skillPool.ReuseItem(m_skill2ndIndex);
			}
			
			skill.gameObject.SetActive(true);
			
			BTDouble atk = new BTDouble(Get_CurrentAtk());
			atk.Multiple(m_skill2ndValue);
			atk.ShiftUnitDown(1);
			int finF, finJ;
			atk.GetIntNum_jiSu(out finF, out finJ);
			
			skill.SetAtk(finF, finJ, m_skill2ndVal2);
			skill.ResetInfo(m_targetSkill, this, posOffset);
		}
	}

	/// <summary>
	/// The bomb uses the full current attack with no multiplier and reuses the single _bombSkill
	/// instance rather than the pool.
	/// </summary>
	private void Run_BombManSkill()
	{
		if(m_targetSkill!=null && m_targetSkill.IsAlive() )
		{
			//Position
			Vector2 posMy = GetPos();
			Vector2 local_sp1 = m_posSkill0;
			
			//IsLeft
			if(m_player.skeleton.FlipX)
			{
				local_sp1.x = -1f*local_sp1.x;
			}
			
			Vector2 posOffset = posMy + local_sp1;
			
			BTWeapon skill = _bombSkill;

			skill.gameObject.SetActive(true);
			
			BTDouble atk = new BTDouble(Get_CurrentAtk());
			int finF, finJ;
			atk.GetIntNum_jiSu(out finF, out finJ);
			
			skill.SetAtk(finF, finJ, 0);
			skill.ResetInfo(m_targetSkill, this, posOffset);
		}
	}
	
	/// <summary>
	/// Loads the prefab once per call and adds num instances under m_rangeIndex, each parented
	/// under the controller's m_allObjects and bound to this unit.
	/// </summary>
	private void ChargeRangePool(int num)
	{
		GameObject preSkill = Resources.Load(string.Format("skill/skill_{0}",m_rangeIndex)) as GameObject;
		
		//Add
		for(int i=0; i<num; i++)
		{
			GameObject obj = Instantiate(preSkill) as GameObject;
			obj.transform.parent = m_gc.m_allObjects.transform;
			
			BTWeapon skill = obj.GetComponent<BTWeapon>();
			skill.InitInfo(m_rangeIndex, this);
			
			m_skillPool.AddItemsToPool(obj, skill, m_rangeIndex);
		}
	}
	
	private void ChargeSkillPool()
	{
		//1
		GameObject preSkill = Resources.Load(string.Format("skill/skill_{0}",m_skillIndex))as GameObject;
		GameObject obj = Instantiate(preSkill) as GameObject;
		obj.transform.parent = m_gc.m_allObjects.transform;
		
		BTWeapon skill = obj.GetComponent<BTWeapon>();
		skill.InitInfo(m_skillIndex, this);
		
		m_skillPool.AddItemsToPool(obj, skill, m_skillIndex);
	}

	private void ChargeSkill2ndPool()
	{
		//1
		GameObject preSkill = Resources.Load(string.Format("skill/skill_{0}",m_skill2ndIndex))as GameObject;
		GameObject obj = Instantiate(preSkill) as GameObject;
		obj.transform.parent = m_gc.m_allObjects.transform;
		
		BTWeapon skill = obj.GetComponent<BTWeapon>();
		skill.InitInfo(m_skill2ndIndex, this);
		
		m_skillPool.AddItemsToPool(obj, skill, m_skill2ndIndex);
	}
	
	/// <summary>
	/// Returns a finished weapon to the pool under its own skill index, so projectiles and skill
	/// weapons go back to their own slots.
	/// </summary>
	public void TrashRangeWeapon(BTWeapon skill)
	{
		m_skillPool.TrashItem(skill.gameObject, skill, skill.GetSkillIndex());
	}

	/// <summary>
	/// Applies the effect.
	/// </summary>
	/// <returns><c>true</c>, if effect was applied, <c>false</c> otherwise.</returns>
	/// <param name="effect">Effect.</param>
	public bool ApplyEffect(BTEffect effect)
	{
		if(!IsAlive())
		{
			return false;
		}

		//Filter Immun
		if(m_isImmunFreeze && effect.GetEffectType()==Defs.TYPE_EFFECT.FREEZE)
		{
			return false;
		}
		
		if(m_isImmunStun && effect.GetEffectType()==Defs.TYPE_EFFECT.STUN)
		{
			return false;
		}

		m_effectApplier.ApplyEffect(effect);

		return true;
	}

	public void DisApplyEffect(BTEffect effect)
	{
		if(!IsAlive())
		{
			return;
		}

		m_effectApplier.DisApplyEffect(effect);
	}

	public BTEffect GetEffectFromId(int idAbility)
	{

		return m_effectApplier.GetEffectFromId(idAbility);
	}
#endregion

	/// <summary>
	/// Determines whether dungeon
	/// </summary>
	/// <returns><c>true</c> if this instance is dungeon boss; otherwise, <c>false</c>.</returns>
	public bool IsDungeonBoss()
	{
		return m_isDungeonBoss;
	}

	//Berserk Code
	private bool IsBerserkMode()
	{
		return m_isBerserkMode;
	}

	/// <summary>
	/// Marks berserk, which GetRelaxDuration reads, and tints the skeleton red.
	/// </summary>
	private void SetBerserkMode()
	{
		m_isBerserkMode = true;

		m_player.skeleton.r = 1;
		m_player.skeleton.g = 0.5f;
		m_player.skeleton.b = 0.5f;
	}

	private void HandleStart(Spine.AnimationState state, int trackIndex)
	{
	}
	
	/// <summary>
	/// Clears the attack and skill animation flags when those tracks end, then schedules a return
	/// to idle for the next frame.
	/// </summary>
	private void HandleEnd(Spine.AnimationState state, int trackIndex)
	{
		string strAni = state.ToString();

		if(strAni == "attack")
		{
			m_isAtkAnimating = false;
		}

		if(strAni == "skill_1")
		{
			m_isSkillAnimating = false;
		}

		if(strAni == "skill_2")
		{
			m_isSkillAnimating = false;
		}

		if(IsAlive() && !m_isRebirthing)
		{
			if(strAni == "attack" || strAni == "skill_1" || strAni == "skill_2")
			{
				StartCoroutine( DelayPlayAnimationIdle() );
			}
		}
	}

	/// <summary>
	/// Waits one frame and checks again, so a death or revival in the meantime keeps its own
	/// animation.
	/// </summary>
	IEnumerator DelayPlayAnimationIdle()
	{
		//Delay
		yield return null;

		if(IsAlive() && !m_isRebirthing)
		{
			m_player.state.SetAnimation (0, "idle", true);	
		}
	}
	
	/// <summary>
	/// Animation events carry the real effects: atk fires a projectile for rangers or a melee hit
	/// for others, sk1 and sk2 launch the skills, and spawn does nothing.
	/// </summary>
	private void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if(e.Data.Name=="spawn")
		{
		}
		else if(e.Data.Name=="atk")
		{
			if(m_isRanger)
			{
				Run_Range();
			}
			else //Not Range
			{
				Run_Attack();
			}
		}
		else if(e.Data.Name=="sk1")
		{
			Run_Skill();
		}
		else if(e.Data.Name=="sk2")
		{
			Run_Skill2();
		}
	}

//Interface
	Vector2 IEffectable.GetPos()
	{
		return GetPos ();
	}
	Vector2 IEffectable.GetLocalPos_Core()
	{
		return GetLocalPos_Core();
	}

	bool IEffectable.IsAlive()
	{
		return IsAlive ();
	}
}
