/*
 * Runs a character's chosen skills during battle. loadSkill takes the skill entries and either
 * passes a plain weapon attack to bm.attack or marks the targets and starts startSkill, which
 * plays every entry and its added skills against each of its targets in turn. motionSkill walks
 * the type list of one skill. For each type it calls a get helper that changes hit points, SP,
 * status slots or hate on bm.commandchar (the acting character) or the target, then spawns an
 * "effectskill" prefab showing the returned text. mainskilldata is the state the two coroutines
 * share, and Start must have filled gm and bm before loadSkill runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class skillManager : MonoBehaviour {

	private gameManager		gm;
	private battleManager	bm;

	int				skillnum;
	/// <summary>
	/// Set by loadSkill and read by startSkill on every loop pass, so it must stay assigned until
	/// that coroutine ends.
	/// </summary>
	UseSkillData[]	mainskilldata;
	int				subskillnum;
	SkillDataField[] subskilldata;
	int				mainnum;

	/// <summary>
	/// Finds the object named "GameManager" and the battleManager on this same GameObject; every
	/// skill path below depends on both being set before the first skill runs.
	/// </summary>
	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<gameManager>();
		bm = GetComponent<battleManager>();
	}

	void Update () {
	}
	
	/// <summary>
	/// useskilldata must hold at least one entry whose skilldata has a non-empty type array, since
	/// the first check reads index 0 of both.
	/// </summary>
	public IEnumerator loadSkill(UseSkillData[] useskilldata, bool isnextturn)
	{
		mainskilldata = useskilldata;

		// Only the first entry's first type is checked: a "WEAPON-AT" skill goes to bm.attack with
		// its first power and turn, and this class then plays no markers, no motionSkill and no
		// turn hand-off for it.
		if ( useskilldata[0].skilldata.type[0] == "WEAPON-AT" )
		{
			bm.attack(useskilldata[0].skilldata.power[0], useskilldata[0].skilldata.turn[0], useskilldata[0].skilldata, 0);
		}
		else
		{
			int no = 0;
			// Maps a key built from the object name plus a running counter to that object's
			// position; only the positions are used, to place markers.
			Dictionary<string, Vector3> targetobj = new Dictionary<string, Vector3>();
			for ( int i=0 ; i<mainskilldata.Length ; i++ )
			{
				// Substring checks on the first type only, so "RECOVERY" also matches
				// "RECOVERY-STR" and "RECOVERY-SP"; entries skipped here get no marker, though
				// startSkill still plays them.
				if ( mainskilldata[i].skilldata.type[0].IndexOf("NONE") >= 0 ) continue;
				if ( mainskilldata[i].skilldata.type[0].IndexOf("RECOVERY") >= 0 ) continue;
				if ( mainskilldata[i].skilldata.type[0].IndexOf("EFFECT") >= 0 ) continue;
				if ( mainskilldata[i].skilldata.type[0].IndexOf("CURE") >= 0 ) continue;
				if ( mainskilldata[i].skilldata.type[0].IndexOf("ROBOT") >= 0 ) continue;
				if ( mainskilldata[i].skilldata.type[0].IndexOf("STATUS-UP") >= 0 ) continue;
				// The first entry is marked whatever its target field says; later entries are
				// marked only when their target is "ENEMYH" or "ENEMYR".
				if ( i>0 && mainskilldata[i].skilldata.target != "ENEMYH" && mainskilldata[i].skilldata.target != "ENEMYR" ) continue;
				for ( int j=0 ; j<mainskilldata[i].targetchar.Length ; j++ )
				{
					if ( targetobj.ContainsKey(mainskilldata[i].targetchar[j].obj ) ) continue;
					// GameObject.Find needs an active object named exactly as the target's obj, or
					// reading transform throws.
					targetobj.Add(mainskilldata[i].targetchar[j].obj + no, GameObject.Find(mainskilldata[i].targetchar[j].obj).transform.position);
					no++;
				}
			}

			// One "Target" prefab per collected position, 0.2 s apart, before any skill plays;
			// three targets take 0.6 s of markers.
			foreach ( Vector3 pos in targetobj.Values )
			{
				gm.instancePrefab("Target").GetComponent<effectTarget>().init(pos);
				yield return new WaitForSeconds(0.2f);
			}

			skillnum=0;
			subskillnum=0;
			mainnum=0;
			// Started as its own coroutine, so a caller that yields on loadSkill resumes once the
			// markers are done, not when the skills finish.
			StartCoroutine(startSkill(isnextturn));
		}
	}
	/// <summary>
	/// Plays entries in order and, within each, every target in order; each target gets the entry's
	/// main skill, then each addskill entry, every call preceded by a 0.2 s wait. Example: two
	/// entries with two targets and one added skill each give eight motionSkill calls and 1.6 s of
	/// waits before the 1 s tail below. Null targetchar arrays and null targets are skipped.
	/// </summary>
	private IEnumerator startSkill(bool isnextturn)
	{

		for ( int i=0 ; i<mainskilldata.Length ; i++ )
		{
			if ( mainskilldata[i].targetchar == null ) continue;
			for ( int j=0 ; j<mainskilldata[i].targetchar.Length ; j++ )
			{
				if ( mainskilldata[i].targetchar[j] == null ) continue;
				bool isswing = false;
				// Only the first entry's main skill is played with isswing false; later entries
				// and all added skills pass true.
				if(i>0)isswing = true;
				yield return new WaitForSeconds(0.2f);
				// Added skills reuse the entry's equipment and the same target.
				motionSkill(mainskilldata[i].skilldata, mainskilldata[i].equipitem, mainskilldata[i].targetchar[j],isswing);
				if ( mainskilldata[i].addskill != null )
				{
					for ( int k=0 ; k<mainskilldata[i].addskill.Length ; k++ )
					{
						yield return new WaitForSeconds(0.2f);
						motionSkill(mainskilldata[i].addskill[k], mainskilldata[i].equipitem, mainskilldata[i].targetchar[j],true);
					}
				}
				
			}
		}
		// After all hits the team and enemy displays are refreshed, with a half-second pause on
		// each side.
		yield return new WaitForSeconds(0.5f);
		bm.showTeam();
		StartCoroutine(bm.showEnemy(string.Empty));
		yield return new WaitForSeconds(0.5f);
		
		// When the next turn should start, this waits frame by frame until no "effectskill" object
		// remains, so the turn never begins while an effect is still playing.
		while(isnextturn)
		{
			if ( GameObject.Find("effectskill") == null )
			{
				// startBattle runs once: clearing isnextturn ends the loop, and yield null spaces
				// the checks one frame apart.
				bm.startBattle();
				isnextturn = false;
			}
			yield return null;
		}
	}
	/// <summary>
	/// Treats each index of skilldata.type as its own step; effect, se, power and turn are parallel
	/// arrays read at the same index, so they must be at least as long as type wherever a branch
	/// reads them. The checks are separate ifs on exact strings, so an unknown type does nothing,
	/// and only the level data of the first step (i == 0) scales power, turn or rate.
	/// </summary>
	private void motionSkill(SkillDataField skilldata, ItemDataField equipdata, CharDataField target, bool isswing)
	{
		// Set only when a PHYSICAL-AT or PHYSICAL-ATIGNORE step misses; the loop then stops before
		// the next step, so a missed hit cancels the rest of the skill.
		bool isMissLast = false;

		for ( int i=0 ; i<skilldata.type.Length ; i++ )
		{
			if ( isMissLast && i>0 ) break;

			ItemDataField equip = equipdata;
			// With no equipment on the entry, the actor's slot 0 equipment is used; every
			// weapon-based value below reads from it.
			if ( equip == null ) equip = bm.commandchar.getEquip(0);

			string effect = skilldata.effect[i];
			// The value "weapon" in effect, se or distance is replaced by the first effect, the
			// first se or the distance of the skill named by the equipment's atskill.
			if ( effect == "weapon" ) effect = gm.getFindSkillData(equip.atskill).effect[0];
			string se = skilldata.se[i];
			if ( se == "weapon" ) se = gm.getFindSkillData(equip.atskill).se[0];
			string distance = skilldata.distance;
			if ( distance == "weapon" ) distance = gm.getFindSkillData(equip.atskill).distance;
			if ( skilldata.type[i] == "PHYSICAL-AT" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				int turn = skilldata.turn[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				// turn is passed to getWeaponAttack as a percent of the rolled attack, so turn 100
				// at powerlv 3 gives (int)(100 * 1.6) = 160, that is 160% attack; power stays a
				// flat, unscaled addition.
				if ( sldata != null && i==0 ) turn = (int)(turn*(1f+sldata.powerlv*0.2f));
				string result = getWeaponAttack(target, equip , power, turn, skilldata.ch, skilldata.attribute, true, false, distance);
				// A miss plays no visual, uses the "miss" sound and sets isMissLast so later steps
				// are skipped.
				if ( result == "miss" )					// 失敗時
				{
					effect = string.Empty;
					se = "miss";
					isMissLast = true; 
				}
				else
				{
					if ( bm.commandchar.chartype == 0 )		// プレイヤー
					{
					}
					else									// エネミー
					{
						// When the actor is not chartype 0 and the target has attack orb slot 14
						// or statusup slot 25, the same hit is computed again against the actor
						// with critical input 0 and shown at the actor.
						if ( target.getOrbAt()[14]>0 || target.statusup[25]!=0 )		// 反射鏡 or ムラマサ
						{
							effectSkill reflecteffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
							Vector3 attacker_pos = GameObject.Find(bm.commandchar.obj).transform.position;

							// Rolled on its own, so it can hit, miss or crit independently of the
							// first hit, with the same power, rate and distance.
							string reflectresult = getWeaponAttack(bm.commandchar, equip , power, turn, 0, skilldata.attribute, true, false, distance);
							if ( reflectresult == "miss" )
							{
								effect = string.Empty;
								se = "miss";
							}
							reflecteffect.init(attacker_pos, effect, reflectresult, new Color(1f,0f,0f), se, isswing);
						}
					}
				}
				// The target's effect object is created before the calculation but only
				// initialised here, after any reflected hit.
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "PHYSICAL-ATIGNORE" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				int turn = skilldata.turn[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				if ( sldata != null && i==0 ) turn = (int)(turn*(1f+sldata.powerlv*0.2f));
				string result = getWeaponAttack(target, equip , power, turn, skilldata.ch, skilldata.attribute, true, true, distance);
				if ( result == "miss" )					// 失敗時
				{
					effect = string.Empty;
					se = "miss";
					isMissLast = true; 
				}
				else
				{
					if ( bm.commandchar.chartype == 0 )		// プレイヤー
					{
					}
					else									// エネミー
					{
						if ( target.getOrbAt()[14]>0 || target.statusup[25]!=0 )		// 反射鏡 or ムラマサ
						{
							effectSkill reflecteffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
							Vector3 attacker_pos = GameObject.Find(bm.commandchar.obj).transform.position;

							string reflectresult = getWeaponAttack(bm.commandchar, equip , power, turn, 0, skilldata.attribute, true, true, distance);
							if ( reflectresult == "miss" )
							{
								effect = string.Empty;
								se = "miss";
							}
							reflecteffect.init(attacker_pos, effect, reflectresult, new Color(1f,0f,0f), se, isswing);
						}
					}
				}
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "CHEMICAL-AT" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				int turn = skilldata.turn[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				// Chemical attacks scale both the flat power and the intelligence percent: power
				// 40 and turn 120 at powerlv 2 become 56 and 168.
				if ( sldata != null && i==0 )
				{
					power = (int)(power*(1f+sldata.powerlv*0.2f));
					turn = (int)(turn*(1f+sldata.powerlv*0.2f));
				}
				string result = getChemicalAttack(target, power, turn, skilldata.attribute);
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
				if ( bm.commandchar.chartype == 0 )		// プレイヤー
				{
				}
				else									// エネミー
				{
					// When the actor is not chartype 0 and the target has defence orb slot 10 or
					// statusup slot 24, a second chemical hit strikes the actor with the unscaled
					// power and half the unscaled turn, using integer division, so 75 gives 37.
					if ( target.getOrbDf()[10]>0 || target.statusup[24]!=0 )		// 木霊
					{
						effectSkill echoeffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
						Vector3 attacker_pos = GameObject.Find(bm.commandchar.obj).transform.position;

						string echoresult = getChemicalAttack(bm.commandchar, skilldata.power[i], skilldata.turn[i]/2, skilldata.attribute);
						echoeffect.init(attacker_pos, effect, echoresult, new Color(1f,0f,0f), se, true);
					}
				}
			}
			if ( skilldata.type[i] == "HATE-UP" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				if ( sldata != null && i==0 )
				{
					// HATE-UP power is the percent of the actor's strength-plus-weapon roll that
					// is added as hate.
					power = (int)(power*(1f+sldata.powerlv*0.2f));
				}
				string result = getHateUp(target, equip, power);
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "HATE-DOWN" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				if ( sldata != null && i==0)
				{
					// The level divides power here, which lowers the percent of hate kept: power
					// 50 at powerlv 5 becomes 50 / 2 = 25, so getHateDown keeps a quarter.
					power = (int)(power/(1f+sldata.powerlv*0.2f));
				}
				string result = getHateDown(power);
				skilleffect.init(target_pos, effect, result, new Color(0f,0f,1f), se, isswing);
			}
			if ( skilldata.type[i] == "STATUS-DOWN" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				// power[i] is the status slot to inflict, turn[i] its duration, and rate the
				// percent chance.
				int rate = 100;
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				// The level bonus adds the scaled rate on top of the base: 100 at powerlv 0 gives
				// 200, at powerlv 2 gives 100 + 140 = 240. getStatusDown rolls 0..99, so any rate
				// of 100 or more always lands unless resisted.
				if ( sldata != null && i==0 ) rate += (int)(rate*(1f+sldata.powerlv*0.2f));
				string result = getStatusDown(target, skilldata.power[i], skilldata.turn[i], rate);
				// On later steps a miss shows no text, so only the first step reports "miss".
				if ( i>0 )
				{
					if ( result=="miss") result = string.Empty;
				}
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "STATUS-DOWN10" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int rate = 10;
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				// Base 10: powerlv 0 gives 20, powerlv 3 gives 10 + 16 = 26.
				if ( sldata != null && i==0 ) rate += (int)(rate*(1f+sldata.powerlv*0.2f));
				string result = getStatusDown(target, skilldata.power[i], skilldata.turn[i], rate);
				if ( i>0 )
				{
					if ( result=="miss") result = string.Empty;
				}
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "STATUS-DOWN50" ) 
			{
				effectSkill skilleffect  = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int rate = 50;
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				// Base 50: powerlv 0 gives 100, powerlv 1 gives 50 + 60 = 110.
				if ( sldata != null && i==0 ) rate += (int)(rate*(1f+sldata.powerlv*0.2f));
				string result = getStatusDown(target, skilldata.power[i], skilldata.turn[i], rate);
				if ( i>0 )
				{
					if ( result=="miss") result = string.Empty;
				}
				skilleffect.init(target_pos, effect, result, new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "STATUS-UP" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int turn = skilldata.turn[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				// Status raises gain one turn per skill level instead of a percent: turn 3 at
				// powerlv 2 lasts 5.
				if ( sldata != null && i==0 ) turn += sldata.powerlv;
				skilleffect.init(target_pos, effect, getStatusUp(target, skilldata.power[i], turn), new Color(0f,0f,1f), se, isswing);
			}
			if ( skilldata.type[i] == "DF-SHIELD" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(bm.commandchar.obj).transform.position;
				// Always acts on the actor, not the target: statusup slot 33 for one turn, which
				// halves damage taken in both attack helpers.
				skilleffect.init(target_pos, effect, getStatusUp(bm.commandchar, 33,1), new Color(0f,0f,1f), se, isswing);
			}
			if ( skilldata.type[i] == "SONG" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				// x is forced to 0, so the effect plays at the horizontal origin at the target's
				// height; getSong sets the actor's own status slot given by power.
				target_pos.x = 0;
				skilleffect.init(target_pos, effect, getSong(skilldata.power[i]), new Color(0f,0f,1f), se, isswing);
			}
			if ( skilldata.type[i] == "RECOVERY" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				int turn = skilldata.turn[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				if ( sldata != null && i==0 )
				{
					power = (int)(power*(1f+sldata.powerlv*0.2f));
					turn = (int)(turn*(1f+sldata.powerlv*0.2f));
				}
				string result = getRecovery(target, power, turn);
				Color textcolor = new Color(0f,0f,1f);
				// Magenta text marks the case where the target's statusdown slot 1 blocks healing
				// and getRecovery returns "0".
				if ( target.statusdown[1] != 0 ) textcolor = new Color(1f,0,1);
				skilleffect.init(target_pos, effect, result, textcolor, se, isswing);
			}
			if ( skilldata.type[i] == "RECOVERY-STR" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				if ( sldata != null && i==0 ) power = (int)(power*(1f+sldata.powerlv*0.2f));
				string result = getRecoveryStr(target, power);
				Color textcolor = new Color(0f,0f,1f);
				// Magenta when nothing was healed, either because statusdown slot 1 blocks it or
				// because the rolled amount rounds to 0.
				if ( result == "0" ) textcolor = new Color(1f,0,1);
				skilleffect.init(target_pos, effect, result, textcolor, se, isswing);
			}
			if ( skilldata.type[i] == "RECOVERY-SP" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				int power = skilldata.power[i];
				SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
				if ( sldata != null && i==0 ) power = (int)(power*(1f+sldata.powerlv*0.2f));
				skilleffect.init(target_pos, effect, getRecoverySP(target, power), new Color(0,1f,0), se, isswing);
			}
			if ( skilldata.type[i] == "CURE" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				// power -1 clears every status-down slot; any other value clears only that slot.
				skilleffect.init(target_pos, effect, getCure(target, skilldata.power[i]), new Color(0f,0f,1f), se, isswing);
			}
			if ( skilldata.type[i] == "RELEASE" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				skilleffect.init(target_pos, effect, getRelease(target), new Color(1f,0f,0f), se, isswing);
			}
			if ( skilldata.type[i] == "ROBOT" )
			{
				// power 0 builds the robot and any higher mode needs one; a build with a robot
				// already out, or a use with none, shows "miss" without calling getRobot.
				bool isbug = false;
				if ( skilldata.power[i] == 0 && bm.commandchar.robot != null) isbug = true;
				if ( skilldata.power[i] > 0 && bm.commandchar.robot == null) isbug = true;
				if ( isbug )
				{
					effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
					Vector3 target_pos = GameObject.Find(target.obj).transform.position;
					skilleffect.init(target_pos, effect, "miss", new Color(0f,0f,1f), se, isswing);
				}
				else
				{
					Color color = new Color(0,0,0);
					Vector3 target_pos = new Vector3(0,0,0);
					// Mode 3 shows its red damage number at the target; the other modes show blue
					// text at the child object named "robot" under the target's object.
					if ( skilldata.power[i] == 3 )
					{
						target_pos = GameObject.Find(target.obj).transform.position;
						color = new Color(1,0,0);
					}
					else
					{
						target_pos = GameObject.Find(target.obj+"/robot").transform.position;
						color = new Color(0,0,1);
					}

					int skilllevel = 0;
					SkillLevelData sldata = gm.playData.getFindSkillLevelData(skilldata.id);
					// Only the first step's level counts; getRobot uses it for the robot's level
					// and the blast strength.
					if ( sldata != null && i==0 ) skilllevel = sldata.powerlv;
					effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
					skilleffect.init(target_pos, effect, getRobot(skilldata.power[i], target, skilldata.attribute, skilllevel), color, se, isswing);
				}
			}
			if ( skilldata.type[i] == "NEXTACTION" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				// Sets the actor's actionsp to bm.delactionsp and adds hate, with no number shown.
				skilleffect.init(target_pos, effect, getNextaction(), new Color(0,0,1f), se, isswing);
			}
			if ( skilldata.type[i] == "RUSH" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				// Only targets with chartype 1 are changed.
				skilleffect.init(target_pos, effect, getRush(target), new Color(1f,0,0), se, isswing);
			}
			if ( skilldata.type[i] == "SWALLOW" ) 
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				skilleffect.init(target_pos, effect, getSwallow(target, skilldata.power[i]), new Color(1f,0,0), se, isswing);
			}
			if ( skilldata.type[i] == "SPAWN" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				// The effect starts at the actor and moves to the new enemy object when one is
				// created; a failed spawn shows "miss" at the actor. The object named by result
				// must already exist in the scene, or reading transform throws.
				Vector3 target_pos = GameObject.Find(bm.commandchar.obj).transform.position;
				string result = getSpawn();
				string message = string.Empty;
				if ( result != "miss" )
				{
					target_pos = GameObject.Find(result).transform.position;
				}
				else
				{
					message = "miss";
				}
				skilleffect.init(target_pos, effect, message, new Color(0f,0f,1f), se, isswing);
			}
			if ( skilldata.type[i] == "EFFECT" )
			{
				effectSkill skilleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(target.obj).transform.position;
				// Plays only the visual and sound, with no number and no change to any character.
				skilleffect.init(target_pos, effect, string.Empty, new Color(0f,0f,0f), se, isswing);
			}
		}
	}

	/// <summary>
	/// Computes one physical hit of bm.commandchar on targetchar and applies it, returning the
	/// damage as text or the miss text. fixpower is a flat bonus, ratepower a percent of the rolled
	/// attack, critical the base critical percent (-1 disables criticals), isavoidable whether a
	/// dodge can take effect, and isignore whether defence is skipped.
	/// </summary>
	private string	getWeaponAttack(CharDataField targetchar, ItemDataField equipdata, int fixpower, int ratepower, int critical, int[] atribute, bool isavoidable, bool isignore, string distance)
	{
		int[]	at = bm.commandchar.getOrbAt();
		int[]	df = bm.commandchar.getOrbDf();
		int[]	tdf = targetchar.getOrbDf();
		
		string after="0";			// 結果
		// Both ends of the range grow by perfection percent, the int roll lies in [st, et) because
		// int Random.Range excludes the top, and each perfection point then compounds 1% more.
		// Example: range 100..120 at perfection 2 gives st 102 and et 123, and a roll of 110
		// becomes 112, then 114.
		int st = Mathf.CeilToInt(bm.commandchar.getAt1(1)*(1f+bm.commandchar.perfection*0.01f));
		int et = Mathf.CeilToInt(bm.commandchar.getAt2(2)*(1f+bm.commandchar.perfection*0.01f));
		int atpower = Random.Range(st, et);
		for ( int i=0 ; i<bm.commandchar.perfection ; i++ )
		{
			atpower = Mathf.CeilToInt(atpower*1.01f);
		}
		float ratepowe = ratepower*0.01f;
		// ratepower 150 and fixpower 20 turn 114 into (int)(114 * 1.5) + 20 = 191.
		atpower = (int)(atpower*ratepowe)+fixpower;
		
		int df1 = targetchar.getDf(1);
		// mt1 is the fraction of damage kept after the target's damage-cut percent: 20 gives 0.8,
		// and 100 or more gives 0.
		float mt1 = 1f-targetchar.getMt(1)*0.01f;
		if ( mt1<0f) mt1=0f;
		// Attack orb slot 4 or isignore removes both defence and the cut.
		if( at[4]>0 || isignore )
		{
			df1=0;
			mt1=1f;
		}

		// クリティカル判定
		bool iscritical = false;
		if ( critical > -1 )
		{
			// (critical + equipment ch) is a percent scaled to a 0..9999 roll: 5 gives 500, a 5%
			// chance, and dexterity 100 multiplies it by 1.3 to 650, a 6.5% chance.
			float rate = critical + equipdata.ch;
			rate*=100;
			rate*=1f+bm.commandchar.getDex(1)*0.003f;
			if ( at[5]>0 || bm.commandchar.special[27]!=0 )
			{
				// This boost applies only while rate is below 30, that is below 0.3%.
				if ( rate < 30 ) rate *= 1.5f;
			}
			if ( bm.commandchar.chartype == 1 )
			{
				bool ishistoria = false;
				CharDataField[] plchar = bm.getTeamData(0);
				for ( int j=0 ; j<plchar.Length ; j++ ) if ( plchar[j].special[14] != 0 ) ishistoria = true;
				if ( ishistoria )rate *= 1.5f;
			}
			if ( bm.commandchar.special[39]!=0 ) rate *= 1.5f;
			if ( at[2]>0 ) rate *= 1.5f;
			if ( bm.commandchar.statusup[30] != 0 ) rate /= 10;
			
			// statusup slot 48 forces a critical whatever the roll, and a critical ignores defence
			// and the damage cut.
			if ( rate > Random.Range(0,10000) || bm.commandchar.statusup[48]!=0 )
			{
				iscritical = true;
				df1 = 0;
				mt1 = 1;
				if ( bm.commandchar.special[30] != 0 )
				{
					// With special slot 30, a critical raises statusup slots 0 and 2 to 4 when
					// they hold 0 to 3; negative slots and those already at 4 or more stay as they
					// are.
					if ( bm.commandchar.statusup[0] > -1 && bm.commandchar.statusup[0]<4 ) bm.commandchar.statusup[0] = 4;
					if ( bm.commandchar.statusup[2] > -1 && bm.commandchar.statusup[2]<4 ) bm.commandchar.statusup[2] = 4;
				}
			}
		}
		bool isavoided = false;
		if ( iscritical )
		{
			effectSkill criticaleffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
			Vector3 target_pos = GameObject.Find(targetchar.obj).transform.position;
			// The critical visual and sound play at the target before the damage number.
			criticaleffect.init(target_pos, "critical", string.Empty, new Color(0f,0f,0f), "critical", false);
		}
		else
		{
			// isavoided true means the attack was dodged; the chance starts from the
			// target's evasion percent.
			int rate = targetchar.getAv(1);
			// Dodge percent against a 0..99 roll: evasion 15 plus 30 from the actor's statusdown
			// slot 5 gives 45, and target defence orb 3 or 4 then makes (int)(45 * 1.3) = 58.
			if ( bm.commandchar.statusdown[5] != 0 ) rate += 30;
			if ( targetchar.getSingingPower(38) > 0 ) rate+=30;
			if ( at[5] > 0 || bm.commandchar.special[27]!=0 )
			{
				// The floor of 30 applies only when criticals are enabled.
				if ( critical > -1 && rate < 30 ) rate = 30;
			}
			if ( targetchar.special[39] != 0 ) rate += 10;
			if ( targetchar.special[41] != 0 && bm.commandchar.biome[5] > 0 ) rate += 10;
			if ( tdf[3] > 0 || tdf[4] > 0 ) rate = (int)(rate*1.3f);
			if ( rate > Random.Range(0,100) ) isavoided = true;
		}
		// Any of these conditions makes the hit land even when the dodge roll succeeded.
		if ( at[3]>0 || bm.commandchar.statusup[22] != 0 || bm.commandchar.special[42] != 0 || targetchar.statusdown[2]!=0 || targetchar.statusdown[3]!=0 || targetchar.statusdown[9]!=0 ) isavoided = false;
		// isavoidable false lets the hit land despite a successful dodge.
		if ( isavoided && isavoidable)
		{
			
			// df is the actor's own defence orb array: with slot 7, a dodged attack heals the
			// actor by the target's strength, rolled within ±20%, times ratepower percent.
			if ( df[7]>0 )
			{
				int str = (int)Random.Range(targetchar.getStr(0)*0.8f,targetchar.getStr(0)*1.2f);
				int heal = (int)(str*(ratepower*0.01f));
				bm.commandchar.incHp(heal);
				effectSkill cureeffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(bm.commandchar.obj).transform.position;
				cureeffect.init(target_pos, "cure", string.Empty+heal, new Color(0,0,1), string.Empty, false);
			}
			after = gm.getTextData("miss");
		}
		else
		{
			float rate = 1f;
			// Distance penalties apply only to "SHORT" attacks from or against a character whose
			// getBackForward() is 2: the actor's case halves the multiplier, the target's divides
			// it by 1.5.
			if ( bm.commandchar.getBackForward() == 2 && distance == "SHORT" ) rate /=2;
			if ( targetchar.getBackForward() == 2 && distance == "SHORT" ) rate /=1.5f;
			if ( at[0]>0 ) rate*= 1.5f;
			if ( tdf[0]>0 || tdf[2]>0 ) rate/= 1.5f;

			bool isatoffensive = false;
			bool istdfdefensive = false;
			int[] totalattribute = bm.commandchar.getAtribute();
			int[] itemattribute = equipdata.getAtribute();
			// Sums actor, equipment and skill attributes per slot; the added arrays must be at
			// least as long as the actor's, and the actor's as long as the target's resist array.
			for ( int i=0 ; i<itemattribute.Length ; i++ ) totalattribute[i]+=itemattribute[i];
			for ( int i=0 ; i<totalattribute.Length ; i++ ) totalattribute[i]+=atribute[i];
			// Negative resist is a weakness and positive a resistance, and slot 4 matches every
			// slot on either side. A weakness alone gives ×1.5, a resistance alone ÷1.5, and both
			// together cancel out.
			int[] tdfresist = targetchar.getResist1();
			for ( int i=0 ; i<tdfresist.Length ; i++ )
			{
				if ( tdfresist[i]<0 )
				{
					if ( totalattribute[i] > 0 || totalattribute[4] > 0 ) isatoffensive = true;
				}
				if ( tdfresist[i]>0 || tdfresist[4] > 0 )
				{
					if ( totalattribute[i] > 0 ) istdfdefensive = true;
				}
			}
			if ( isatoffensive && !istdfdefensive ) rate *= 1.5f;
			if ( istdfdefensive && !isatoffensive ) rate/=1.5f; 

			bool iskiller = false;
			int[] eqkiller = equipdata.getKiller();
			int[] charkiller = bm.commandchar.getKiller();
			// A killer bonus from the weapon or the actor for any biome slot the target has
			// doubles the multiplier once, however many slots match.
			for ( int i=0 ; i<eqkiller.Length ; i++ )
			{
				if ( targetchar.biome[i]>0 )
				{
					if ( eqkiller[i] > 0 || charkiller[i] > 0 ) iskiller = true;
				}
			}
			if ( iskiller ) rate *= 2;
			if ( bm.commandchar.statusup[0] != 0 )  rate *= 2;							// ツインブーステッド
			if ( bm.commandchar.statusdown[6] != 0 ) rate /= 2;							// 脱力
			if ( (targetchar.statusup[1] != 0) && !iscritical ) rate/=2;					// エーテルメイル
			if ( targetchar.statusdown[7] != 0 )  rate *= 2;							// 弱化
			if ( bm.commandchar.getSingingPower(36) > 0 ) rate *= 2;
			if ( targetchar.getSingingPower(37) > 0 ) rate /= 2;
			if ( targetchar.statusup[33] != 0 ) rate /= 2;
			if ( bm.commandchar.statusup[34] != 0 || bm.commandchar.special[16] != 0 ) if ( bm.commandchar.getHp() <= (int)(bm.commandchar.getMaxhp()/2f) ) rate *= 2;		// 狂化
			if ( targetchar.statusup[35] != 0 || targetchar.special[17] != 0  ) if ( targetchar.getHp() <= (int)(targetchar.getMaxhp()/2f) ) rate /= 2;				// 硬身
			if ( (bm.commandchar.special[25]!=0) && (bm.getTeamData(0).Length==1) ) rate *= 2;			// ハーフゴールド
			if ( (targetchar.special[25]!=0) && (bm.getTeamData(0).Length==1) ) rate /= 2;				// ハーフゴールド
			// Example: attack 191, defence 50, multiplier 1.5 and mt1 0.8 give (int)(141 * 1.5 *
			// 0.8) = 169. Defence above attack drives this below 1, which the next line lifts to
			// 1.
			int damage = (int) ((atpower-df1)*rate*mt1);
			// statusup slot 23 on either side pins every hit at exactly 1.
			if ( damage<1 || bm.commandchar.statusup[23]!=0 || targetchar.statusup[23] != 0 ) damage = 1;
			// Stored revenge adds 20% per point and is used up: revenge 2 turns 169 into 236.
			// Targets gain a point when hit while holding statusup slot 26.
			if ( bm.commandchar.revenge > 0 )
			{
				damage = (int)(damage*(1f+bm.commandchar.revenge*0.2f));
				bm.commandchar.revenge=0;
			}
			
			if ( at[10]>0 || bm.commandchar.statusup[7] != 0)
			{
				// Drain heals half the damage, doubled by the target's statusup 4 or special 28
				// and halved by special 29, then capped at the target's remaining hp with a
				// minimum of 1. An actor with statusdown slot 1 shows 0 and heals nothing.
				float drainrate = 0.5f;
				if ( targetchar.statusup[4] != 0 ) drainrate*=2;
				if ( targetchar.special[28] != 0 ) drainrate*=2;
				if ( targetchar.special[29] != 0 ) drainrate/=2;
				int hp = (int)(damage*drainrate);
				if ( hp > targetchar.getHp() ) hp = targetchar.getHp();
				if ( hp<1) hp = 1;
				effectSkill draineffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(bm.commandchar.obj).transform.position;
				if ( bm.commandchar.statusdown[1] != 0  )
				{
					hp = 0;
					draineffect.init(target_pos, "cure", string.Empty+hp, new Color(1f,0,1), string.Empty, false);
				}
				else
				{
					bm.commandchar.incHp(hp);
					draineffect.init(target_pos, "cure", string.Empty+hp, new Color(0,0,1f), string.Empty, false);
				}
			}
			if ( at[11]>0  || bm.commandchar.statusup[8] != 0)
			{
				// Attack orb slot 11 or statusup 8 returns 10% of the damage as SP, capped at the
				// target's hp, minimum 1.
				int sp = (int)(damage*0.1f);
				if ( sp > targetchar.getHp() ) sp = targetchar.getHp();
				if ( sp<1) sp = 1;
				bm.commandchar.incSp(sp);
				effectSkill speffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
				Vector3 target_pos = GameObject.Find(bm.commandchar.obj).transform.position;
				speffect.init(target_pos, "cure", string.Empty+sp, new Color(0,1f,0), string.Empty, false);
			}
			if ( df[8]>0 || targetchar.statusup[27] != 0 )
			{
				// Checked on the actor's defence orb slot 8 or the target's statusup 27; the
				// target gains 3% of the damage as SP only if it survives the hit.
				if ( targetchar.getHp() > damage )
				{
					int sp = (int)(damage*0.03f);
					targetchar.incSp(sp);
					effectSkill speffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
					Vector3 target_pos = GameObject.Find(targetchar.obj).transform.position;
					speffect.init(target_pos, string.Empty, string.Empty+sp, new Color(0,1f,0), string.Empty, true);
				}
			}
			// Each landed hit with attack orb slot 15 raises perfection, so this actor's later
			// hits roll higher through the compounding above.
			if ( at[15]>0 ) bm.commandchar.perfection++;
	
			targetchar.decHp(damage);
			if ( targetchar.statusup[26] != 0 ) targetchar.revenge++;

			// Hate is recorded only when an actor of chartype 1 or 2 hits a target of chartype 3
			// or 4; the slot comes from the target's obj name "enemyN", and int.Parse throws for
			// any other name.
			if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
			{
				if ( targetchar.chartype == 3 || targetchar.chartype == 4 )
				{
					int no = int.Parse(targetchar.obj.Replace("enemy",string.Empty));
					float up = 1f;

					if ( iscritical ) up *= 2;
					if ( at[12]>0 || bm.commandchar.statusup[9] != 0) up*=2;
					if ( at[13]>0 || bm.commandchar.statusup[9] != 0 ) up /= 2;
					// The hit enemy's slot gains damage × up, then every slot, that one included,
					// gains a fifth; slot 0 is skipped unless bm.getIsBoss(). Example: a 169
					// critical (up 2) gives 338, then 67 per slot, so 405 on the hit enemy's slot.
					bm.commandchar.hate[no]+=(int)(damage*up);
					for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
					{
						if ( i ==0 && !bm.getIsBoss() ) continue;
						bm.commandchar.hate[i]+=(int)(damage*up/5);
					}
				}
			}
			// A landed hit clears statusdown slots 3 and 4 and interrupts the target's singing.
			if ( targetchar.statusdown[3]>0 ) targetchar.statusdown[3]=0;
			if ( targetchar.statusdown[4]>0 ) targetchar.statusdown[4]=0;
			targetchar.cancelSinging();
			after = string.Empty+damage;
		}
		return after;
	}
	/// <summary>
	/// Same bookkeeping as getWeaponAttack for intelligence-based hits, but with no critical, dodge
	/// or defence subtraction, only the damage cut; the only miss is the target's 10% chance from
	/// defence orb slot 4.
	/// </summary>
	private string	getChemicalAttack(CharDataField targetchar, int fixpower, int ratepower, int[] atribute)
	{
		int[]	at = bm.commandchar.getOrbAt();
		int[]	df = targetchar.getOrbDf();
		
		string after;			// 結果
		if ( df[4]>0 && Random.Range(0,100) < 10)
		{
			after = gm.getTextData("miss");
		}
		else
		{
			// Example: intelligence 80 at ratepower 150 gives 120, plus fixpower 30 makes 150,
			// then a float roll between 120 and 180 is cut to an int.
			int patk = (int)(bm.commandchar.getItl(1)*(ratepower*0.01));
			int atpower = fixpower+patk;
			atpower = (int)Random.Range(atpower*0.8f,atpower*1.2f);
			float mt1 = 1f-targetchar.getMt(1)*0.01f;
			if ( mt1<0f) mt1=0f;

			float rate = 1f;
			if ( at[1]>0 ) rate*= 1.5f;
			if ( df[1]>0 || df[2]>0 ) rate/= 1.5f;

			bool iskiller = false;
			int[] bookkiller = bm.commandchar.getBookKiller();
			int[] charkiller = bm.commandchar.getKiller();
			// Killer checks here use the actor's getBookKiller in place of weapon killers.
			for ( int i=0 ; i<bookkiller.Length ; i++ )
			{
				if ( targetchar.biome[i]>0 )
				{
					if ( bookkiller[i] > 0 || charkiller[i] > 0 ) iskiller = true;
				}
			}
			if ( iskiller ) rate *= 2;
			
			bool isatoffensive = false;
			bool istdfdefensive = false;
			int[] tdfresist = targetchar.getResist1();
			for ( int i=0 ; i<tdfresist.Length ; i++ )
			{
				if ( tdfresist[i]<0 )
				{
					if ( atribute[i] > 0 || atribute[4] > 0 ) isatoffensive = true;
				}
				if ( tdfresist[i]>0 || tdfresist[4] > 0 )
				{
					if ( atribute[i] > 0 ) istdfdefensive = true;
				}
			}
			if ( isatoffensive && !istdfdefensive ) rate *= 1.5f;
			if ( istdfdefensive && !isatoffensive ) rate/=1.5f;

			if ( bm.commandchar.getSingingPower(36) > 0 ) rate *= 2;
			if ( targetchar.getSingingPower(37) > 0 ) rate /= 2;
			if ( targetchar.statusup[33] != 0 ) rate /= 2;
			if ( bm.commandchar.statusup[34] != 0 || bm.commandchar.special[16] != 0 ) if ( bm.commandchar.getHp() <= (int)(bm.commandchar.getMaxhp()/2f) ) rate *= 2;		// 狂化
			if ( targetchar.statusup[35] != 0 || targetchar.special[17] != 0 ) if ( targetchar.getHp() <= (int)(targetchar.getMaxhp()/2f) ) rate /= 2;				// 硬身
			if ( (bm.commandchar.special[25]!=0) && (bm.getTeamData(0).Length==1) ) rate *= 2;			// ハーフゴールド
			if ( (targetchar.special[25]!=0) && (bm.getTeamData(0).Length==1) ) rate /= 2;				// ハーフゴールド
			int damage = (int) ((atpower)*rate*mt1);
			// Revenge is applied before the minimum of 1 here.
			if ( bm.commandchar.revenge > 0 )
			{
				damage = (int)(damage*(1f+bm.commandchar.revenge*0.2f));
				bm.commandchar.revenge=0;
			}
			if ( damage<1 || bm.commandchar.statusup[23]!=0 || targetchar.statusup[23] != 0 ) damage = 1;
			if ( targetchar.statusup[27] != 0 )
			{
				if ( targetchar.getHp() > damage )
				{
					int sp = (int)(damage*0.03f);
					targetchar.incSp(sp);
					effectSkill speffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
					Vector3 target_pos = GameObject.Find(targetchar.obj).transform.position;
					speffect.init(target_pos, string.Empty, string.Empty+sp, new Color(0,1f,0), string.Empty, true);
				}
			}
			targetchar.decHp(damage);
			if ( targetchar.statusup[26] != 0 ) targetchar.revenge++;

			// Hate uses the raw damage: the hit enemy's slot gains it in full, then every slot a
			// fifth, with slot 0 only in boss fights.
			if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
			{
				if ( targetchar.chartype == 3 || targetchar.chartype == 4 )
				{
					int no = int.Parse(targetchar.obj.Replace("enemy",string.Empty));
					float up = 1f;
					if ( bm.commandchar.statusup[9] != 0) up*=2;
					if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
					bm.commandchar.hate[no]+=(int)(damage*up);
					for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
					{
						if ( i ==0 && !bm.getIsBoss() ) continue;
						bm.commandchar.hate[i]+=(int)(damage*up/5);
					}
				}
			}
			if ( targetchar.statusdown[3]>0 ) targetchar.statusdown[3]=0;
			if ( targetchar.statusdown[4]>0 ) targetchar.statusdown[4]=0;
			targetchar.cancelSinging();
			after = string.Empty+damage;
		}
		return after;
	}
	/// <summary>
	/// Rolls a percent chance to put status slot no on the target for turn turns; returns empty on
	/// success and the miss text otherwise.
	/// </summary>
	private string getStatusDown(CharDataField targetchar, int no, int turn, int rate)
	{
		string after = string.Empty;		// 結果
		int[] resist = targetchar.getResist2();
		int rate2 = rate;
		// Resist 1 divides the chance by 10 with integer division, 2 blocks it entirely, and 3
		// lets it land for one turn only.
		if ( resist[no] == 1 ) rate2 = rate/10;
		if ( resist[no] == 2 ) rate2 = 0;
		if ( Random.Range(0,100) < rate2)
		{
			// A landed status never shortens one already running longer.
			if ( targetchar.statusdown[no] < turn)
			{
				if ( resist[no] == 3 ) targetchar.statusdown[no]=1;
				else targetchar.statusdown[no] = turn;
			}
		}
		else
		{
			after = gm.getTextData("miss");
		}
		// Any active statusdown in slots 2, 3, 4 or 8 interrupts singing, even one set before this
		// call.
		if ( targetchar.statusdown[2] != 0 || targetchar.statusdown[3] != 0 || targetchar.statusdown[4] != 0 || targetchar.statusdown[8] != 0 ) targetchar.cancelSinging();
		// Enemy targets give the actor hate whether or not the status landed: level 12 gives 120
		// on that enemy's slot, then 24 on every slot.
		if ( targetchar.chartype == 3 || targetchar.chartype == 4 )
		{
			int hateno = int.Parse(targetchar.obj.Replace("enemy",string.Empty));
			int hate = bm.commandchar.level*10;
			float up = 1f;
			if ( bm.commandchar.statusup[9] != 0 ) up*=2;
			if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
			bm.commandchar.hate[hateno]+=(int)(hate*up);
			for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
			{
				if ( i ==0 && !bm.getIsBoss() ) continue;
				bm.commandchar.hate[i]+=(int)(hate*up/5);
			}
		}
		return after;
	}
	private string getStatusUp(CharDataField targetchar, int no, int turn)
	{
		// A slot holding -1 or less is left alone; otherwise it is set to turn, replacing any
		// longer time still running.
		if ( targetchar.statusup[no] > -1 ) targetchar.statusup[no] = turn;
		// Actors of chartype 1 or 2 add level × 10 to every hate slot (slot 0 only against a
		// boss), with no per-target share.
		if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
		{
			int hate = bm.commandchar.level*10;
			float up = 1f;
			if ( bm.commandchar.statusup[9] != 0 ) up*=2;
			if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
			for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
			{
				if ( i ==0 && !bm.getIsBoss() ) continue;
				bm.commandchar.hate[i]+=(int)(hate*up);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Sets the actor's status slot no for one turn, with no hate and no text.
	/// </summary>
	private string	getSong(int no)
	{
		bm.commandchar.statusup[no]=1;		// ステータスを変更
		return string.Empty;
	}
	/// <summary>
	/// Adds hate to one enemy's slot without dealing damage: the actor's strength plus the weapon
	/// attack range is rolled, then scaled by power percent. Example: strength 60, weapon 20..30, a
	/// roll of 85 at power 150 gives 127.
	/// </summary>
	private string	getHateUp(CharDataField targetchar, ItemDataField equipdata, int power)
	{
		int st = bm.commandchar.getStr(0)+equipdata.getAt1();
		int et = bm.commandchar.getStr(0)+equipdata.getAt2();
		int atpower = Random.Range(st, et);
		float ratepowe = power*0.01f;
		atpower = (int)(atpower*ratepowe);
		// From a getBackForward() of 2 only 10% counts, so 127 becomes 12.
		if ( bm.commandchar.getBackForward() == 2 ) atpower = (int)(atpower*0.1f);
		if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
		{
			if ( targetchar.chartype == 3 || targetchar.chartype == 4 )
			{
				int no = int.Parse(targetchar.obj.Replace("enemy",string.Empty));
				float up = 1f;
				if ( bm.commandchar.statusup[9] != 0 ) up*=2;
				if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
				bm.commandchar.hate[no]+=(int)(atpower*up);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Scales every hate slot of the actor to power percent, with a floor of 10 that also lifts
	/// smaller slots: 400 at 25 becomes 100, and 5 becomes 10.
	/// </summary>
	private string	getHateDown(int power)
	{
		float ratepowe = power*0.01f;
		if ( bm.commandchar.statusup[9] != 0 ) ratepowe*=2;
		if ( bm.commandchar.statusup[9] != 0 ) ratepowe /= 2;
		for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
		{
			int hatetmp = (int)(bm.commandchar.hate[i]*ratepowe);
			if ( hatetmp < 10 ) hatetmp = 10;
			bm.commandchar.hate[i] = hatetmp;
		}
		return string.Empty;
	}
	/// <summary>
	/// Heals fixpower plus ratepower percent of the actor's intelligence, rolled within ±20%; a
	/// target with statusdown slot 1 gets nothing and the text "0".
	/// </summary>
	private string	getRecovery(CharDataField targetchar, int fixpower, int ratepower)
	{
		string after;
		int[]	at = bm.commandchar.getOrbAt();
		if ( targetchar.statusdown[1] == 0 )
		{
			// Example: intelligence 50 at ratepower 200 gives 100, plus fixpower 20 makes 120,
			// rolled between 96 and 144.
			int patk = (int)(bm.commandchar.getItl(1)*(ratepower*0.01));
			int atpower = fixpower+patk;
			atpower = (int)Random.Range(atpower*0.8f,atpower*1.2f);
			float rate = 1f;
			// Attack orb slot 1 ×1.3, then the target's statusup 4 ×2, special 28 ÷2 and special
			// 29 ×2.
			if ( at[1]>0 ) rate*=1.3f;
			if ( targetchar.statusup[4] != 0 ) rate*=2;
			if ( targetchar.special[28] != 0 ) rate /= 2;
			if ( targetchar.special[29] != 0 ) rate *= 2;
			atpower = (int)(atpower*rate);
			targetchar.incHp(atpower);
			// The healed amount goes onto every hate slot (slot 0 only against a boss) for actors
			// of chartype 1 or 2.
			if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
			{
				float up = 1f;
				if ( bm.commandchar.statusup[9] != 0 ) up*=2;
				if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
				for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
				{
					if ( i ==0 && !bm.getIsBoss() ) continue;
					bm.commandchar.hate[i]+=(int)(atpower*up);
				}
			}
			after = string.Empty+atpower;
		}
		else
		{
			after = string.Empty+0;
		}
		return after;
	}
	/// <summary>
	/// Heals power percent of the target's own strength, rolled within ±20%, blocked the same way
	/// by statusdown slot 1; it adds no hate.
	/// </summary>
	private string	getRecoveryStr(CharDataField targetchar, int power)
	{
		string after;
		if ( targetchar.statusdown[1] == 0 )
		{
			int str = (int)Random.Range(targetchar.getStr(0)*0.8f,targetchar.getStr(0)*1.2f);
			int atpower = (int)(str*(power*0.01f));
			float rate = 1f;
			if ( targetchar.statusup[4] != 0 ) rate*=2;
			if ( targetchar.special[28] != 0 ) rate *= 2;
			if ( targetchar.special[29] != 0 ) rate /= 2;
			atpower = (int)(atpower*rate);
			targetchar.incHp(atpower);
			after = string.Empty+atpower;
		}
		else
		{
			after = string.Empty+0;
		}
		return after;
	}
	/// <summary>
	/// Restores power percent of the target's own intelligence, rolled within ±20% and rounded up,
	/// and statusdown slot 1 does not block it: a roll of 45 at power 30 gives 13.5, so 14.
	/// </summary>
	private string	getRecoverySP(CharDataField targetchar, int power)
	{
		string after;
		int itl = (int)Random.Range(targetchar.getItl(0)*0.8f,targetchar.getItl(0)*1.2f);
		int spatk = Mathf.CeilToInt(itl*(power*0.01f));
		targetchar.incSp(spatk);
		after = string.Empty+spatk;
		return after;
	}
	private string	getCure(CharDataField targetchar, int power)
	{
		for ( int i=0 ; i<targetchar.statusdown.Length ; i++ )
		{
			// Only positive slots are cleared, so negative values stay.
			if ( power == -1 || i == power )
			{
				if ( targetchar.statusdown[i]>0 ) targetchar.statusdown[i] = 0;
			}
		}
		// Hate of level × 10 on every slot for actors of chartype 1 or 2, as in getStatusUp.
		if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
		{
			int hate = bm.commandchar.level*10;
			float up = 1f;
			if ( bm.commandchar.statusup[9] != 0 ) up*=2;
			if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
			for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
			{
				if ( i ==0 && !bm.getIsBoss() ) continue;
				bm.commandchar.hate[i]+=(int)(hate*up);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Clears only positive statusup slots, so negative values survive, and getStatusUp does not
	/// raise those.
	/// </summary>
	private string	getRelease(CharDataField targetchar)
	{
		for ( int i=0 ; i<targetchar.statusup.Length ; i++ )
		{
			if ( targetchar.statusup[i]>0 ) targetchar.statusup[i] = 0;
		}
		return string.Empty;
	}
	/// <summary>
	/// mode 0 builds, 1 repairs, 2 levels up, 3 blasts; modes 0 and 2 return empty, so no number
	/// shows.
	/// </summary>
	private string	getRobot(int mode, CharDataField targetchar, int[] atribute, int skilllevel)
	{
		if ( mode == 0 )
		{
			// The robot is cloned from the "ROBOT" enemy data, and its obj is the child path that
			// motionSkill looks up; its level is 1 + skilllevel, capa 0 is twice the actor's
			// strength, and capa 4 is the actor's level × 100, also used as its starting hp.
			bm.commandchar.robot = new CharDataTable().getEnemydata("ROBOT",1,2).clone();
			bm.commandchar.robot.obj = bm.commandchar.obj+"/robot";
			bm.commandchar.robot.battlestatus = bm.commandchar.battlestatus;
			bm.commandchar.robot.level = 1+skilllevel;
			bm.commandchar.robot.capa[0] = bm.commandchar.getStr(0)*2;
			bm.commandchar.robot.capa[1] = bm.commandchar.getDex(0);
			bm.commandchar.robot.capa[2] = bm.commandchar.getItl(0);
			bm.commandchar.robot.capa[3] = bm.commandchar.getSpr(0);
			bm.commandchar.robot.capa[4] = bm.commandchar.level * 100;
			bm.commandchar.robot.setHp(bm.commandchar.robot.capa[4]);
			bm.commandchar.robot.actionsp = 0;
		}
		if ( mode == 1 )
		{
			CharDataField robot = bm.commandchar.robot;
			// Repair heals 90 to 110% of the robot's max hp.
			int heal = (int)Random.Range(robot.getMaxhp()*0.9f,robot.getMaxhp()*1.1f);
			robot.incHp(heal);
			return string.Empty+heal;
		}
		if ( mode == 2 )
		{
			CharDataField robot = bm.commandchar.robot;
			robot.level++;
			return string.Empty;
		}
		if ( mode == 3 )
		{
			effectSkill blasteffect = gm.instancePrefab("effectskill").GetComponent<effectSkill>();
			Vector3 target_pos = GameObject.Find(bm.commandchar.robot.obj).transform.position;
			blasteffect.init(target_pos, "blast_s", string.Empty, new Color(0f,0f,0f), "blast_s", false);
			string after;
			// Blast: intelligence × 2.8..3.2 plus 0.1 per skill level, so intelligence 100 at
			// level 2 rolls 300..340. A weakness doubles this and a resistance halves it, then the
			// damage cut applies with a minimum of 1.
			int mpower = (int)Random.Range(bm.commandchar.getItl(1)*(2.8f+skilllevel*0.1f),bm.commandchar.getItl(1)*(3.2f+skilllevel*0.1f));
			float mt1 = 1f-targetchar.getMt(1)*0.01f;
			if ( mt1<0f) mt1=0f;
			bool isatoffensive = false;
			bool istdfdefensive = false;
			int[] tdfresist = targetchar.getResist1();
			for ( int i=0 ; i<tdfresist.Length ; i++ )
			{
				if ( tdfresist[i]<0 )
				{
					if ( atribute[i] > 0 || atribute[4] > 0 ) isatoffensive = true;
				}
				if ( tdfresist[i]>0 || tdfresist[4] > 0 )
				{
					if ( atribute[i] > 0 ) istdfdefensive = true;
				}
			}
			if ( isatoffensive && !istdfdefensive ) mpower *= 2;
			if ( istdfdefensive && !isatoffensive ) mpower = (int)(mpower*0.5f);
			int damage = (int)(mpower*mt1);
			if ( damage<1) damage = 1;
			targetchar.decHp(damage);
			// The blast sets the robot's hp to 0 after it deals damage.
			bm.commandchar.robot.setHp(0);

			after = string.Empty+damage;
			return after;
		}
		return string.Empty;
	}
	private string	getNextaction()
	{
		// Hate follows as in getStatusUp: level × 10 on every slot for actors of chartype 1 or 2.
		bm.commandchar.actionsp = bm.delactionsp;

		if ( bm.commandchar.chartype == 1 || bm.commandchar.chartype == 2 )
		{
			int hate = bm.commandchar.level*10;
			float up = 1f;
			if ( bm.commandchar.statusup[9] != 0 ) up*=2;
			if ( bm.commandchar.statusup[9] != 0 ) up /= 2;
			for ( int i=0 ; i<bm.commandchar.hate.Length ; i++ )
			{
				if ( i ==0 && !bm.getIsBoss() ) continue;
				bm.commandchar.hate[i]+=(int)(hate*up);
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Only characters of chartype 1 get battlestatus 2; others are unchanged.
	/// </summary>
	private string	getRush(CharDataField targetchar)
	{
		if ( targetchar.chartype == 1 ) targetchar.battlestatus = 2;
		return string.Empty;
	}
	/// <summary>
	/// power percent chance, and the target needs more than 1 hp; success sets hp to 1 and returns
	/// the amount removed, so 250 hp gives "249".
	/// </summary>
	private string	getSwallow(CharDataField targetchar, int power)
	{
		string after;
		if ( Random.Range(0,100) < power && targetchar.getHp() > 1)
		{
			after = string.Empty+(targetchar.getHp()-1);
			targetchar.setHp(1);
		}
		else
		{
			after = gm.getTextData("miss");
		}
		return after;
	}
	/// <summary>
	/// Returns the new enemy's object name, or "miss" when no enemy was added.
	/// </summary>
	private string	getSpawn()
	{
		string after = "miss";
		// One try only, on slot 1 to 5, because int Random.Range excludes 6; it fills the slot
		// only when that slot is empty and has a non-empty enemyid, building the enemy from fame
		// and difficulty.
		int enemyno = Random.Range(1,6);
		if ( gm.playData.enemydata[enemyno]==null )
		{
			string cid = gm.playData.enemyid[enemyno];
			if ( cid != string.Empty )
			{
				gm.playData.enemydata[enemyno] = new CharDataTable().getEnemydata(cid, gm.playData.fame, gm.playData.difficulty).clone();
				gm.playData.enemydata[enemyno].obj = "enemy"+enemyno;
				gm.playData.enemydata[enemyno].actionsp = 0;
				after = gm.playData.enemydata[enemyno].obj;
			}
		}

		return after;
	}
}
