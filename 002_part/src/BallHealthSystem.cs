using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BallHealthSystem :MonoBehaviour {
	public float healthPoints;
	public float ammoPoints;
	
	public float healthLimitForSearch;
	
	public WeaponScript playerWeapon;
	//Ссылки для анимации взрывов и брызгов крови при смерти
	public GameObject explosionAnim;
	public GameObject bloodAnim;
	
	public string ballName;
	public int fragCount;
	public int teamNumber;
	
	public HealthControls healthControls;
	public bool hasTaran;
	public bool hasInvul;
	
	private float TaranApplyDamageTimer;
	public GameObject taranEffectAnimation;

	public bool showDamageInfo;
	
	/*В этом поле хранится имя того, кто нанес 
	урон этому обьекту, но только для мертвого шарика */
	private string WhoKilledMe;
	
	public GameObject bodyObject;
	
	private AIManager AIM;
	private NetworkManager NM;
	
	//ссылка на компонент, необходимый ля отображения инфы по доминации.
	private BaseInfoForDomination dominationInfo;
	public virtual void  DeactivateTaranIn(float seconds)
	{
		// Cancelling first makes a repeated pickup restart the timer instead of stacking a second
		// expiry.
		CancelInvoke("RealDeactivateTaran");
		CancelInvoke("PlaySoundOfTaranDeactivate");
		Invoke("RealDeactivateTaran",seconds);
		
		// The warning sound is scheduled BonusesDisapSoundLength seconds before the bonus ends, so
		// it finishes as the effect turns off.
		Invoke("PlaySoundOfTaranDeactivate",seconds-GamePlayOptions.BonusesDisapSoundLength);
	}
	
	public virtual void  PlaySoundOfTaranDeactivate()
	{
		Instantiate(GameSingleton.SM.taranDisappearing, Vector3.zero, Quaternion.identity);
	}
	
	public virtual void  RealDeactivateTaran()
	{
		if (!NetworkOptions.isNetworkGame)
		{
			transform.Find("Body").Find("fx_shuriken").gameObject.active = false;
			hasTaran = false;
		}
		else
		SetFitchEffect("fx_shuriken",false);
	}
	
	public virtual void  DeactivateInvulIn(float seconds)
	{
		CancelInvoke("RealDeactivateInvul");
		CancelInvoke("PlaySoundOfInvulDeactivate");
		
		Invoke("RealDeactivateInvul",seconds);
		// Same schedule as for taran: cancel, then expire, with the sound starting early by
		// BonusesDisapSoundLength.
		Invoke("PlaySoundOfInvulDeactivate",seconds-GamePlayOptions.BonusesDisapSoundLength);
	}
	
	public virtual void  PlaySoundOfInvulDeactivate()
	{
		Instantiate(GameSingleton.SM.invulDisappearing, Vector3.zero, Quaternion.identity);
	}
	
	public virtual void  RealDeactivateInvul()
	{
		if (!NetworkOptions.isNetworkGame)
		{
			transform.Find("Body").Find("fx_god").gameObject.active = false;
			hasInvul = false;
		}
		else
		SetFitchEffect("fx_god",false);
	}
	
	/*проверяем на максимальность боезапаса*/
	public virtual bool  isAmmoMaximum()
	{
		// Exact comparison works because every addition is clamped with Mathf.Min to exactly 100.
		return ammoPoints == 100;
	}
	
	/*проверяем на максимальность здоровья*/
	public virtual bool  isHealthMaximum()
	{
		return healthPoints == 100;
	}
	
	public virtual float  getHealthPercents()
	{
		// Health can drop below zero when a ball dies, so this value can be negative.
		return healthPoints / 100;
	}
	
	public virtual float  getArmorPercents()
	{
		// Ammo doubles as armour, so the armour bar reads ammoPoints. The upper end is 1 because
		// ammo is clamped to 100.
		return ammoPoints / 100;
	}
	
	public virtual void  AddAmmo(float ammo)
	{
		ammoPoints = Mathf.Min(ammoPoints + ammo, 100);
		if (gameObject.tag == "Player")
		healthControls.changeAmmoCircleColor(ammoPoints);
		// Only the owner broadcasts, and it sends the delta rather than the total. Receivers clamp
		// to 100 on their own.
		if (networkView != null)
		if (networkView.isMine)
		networkView.RPC("RPCAddAmmo",RPCMode.Others,ammo);
	}
	
	public virtual void  AddHealth(float health)
	{
		healthPoints = Mathf.Min(healthPoints + health, 100);
		if (gameObject.tag == "Player")
		healthControls.changeHealthCircleColor(healthPoints);
		if (networkView != null)
		if (networkView.isMine)
		networkView.RPC("RPCAddHealth",RPCMode.Others,health);
	}
	
	[RPC]
	public virtual void  RPCAddHealth(float addHealth)
	{
		healthPoints = Mathf.Min(healthPoints + addHealth, 100);
	}
	
	[RPC]
	public virtual void  RPCAddAmmo(float addAmmo)
	{
		ammoPoints = Mathf.Min(ammoPoints + addAmmo, 100);
	}
	
	/*исполняется при смерти и респавне шарика*/
	public virtual void  Initialize()
	{
		TaranApplyDamageTimer = GamePlayOptions.taranApplyTimer;
		healthPoints = 100;
		if ((gameObject.tag == "Player") && (healthControls != null))
		{
			healthControls.changeHealthCircleColor(healthPoints);
			healthControls.changeAmmoCircleColor(ammoPoints);
		}
		// Pending deactivations from the previous life are cancelled. Otherwise a timer started
		// before death would fire after respawn.
		CancelInvoke("RealDeactivateTaran");
		CancelInvoke("RealDeactivateInvul");
		CancelInvoke("PlaySoundOfTaranDeactivate");
		CancelInvoke("PlaySoundOfInvulDeactivate");
		RealDeactivateTaran();
		RealDeactivateInvul();
		// In a network game RealDeactivate* only sends an RPC, and SetFitchEffect skips even that
		// while the object is inactive. So the flags are cleared here directly.
		hasTaran = false;
		hasInvul = false;
	}
	
	public virtual void  Start()
	{
		// Only one of NM and AIM is found, and Update uses only the one that matches the game
		// mode.
		if (NetworkOptions.isNetworkGame)
		NM = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
		else
		AIM =( AIManager)FindObjectOfType(typeof(AIManager));
		
		// This overrides any value set in the inspector.
		healthLimitForSearch = 50;
		bodyObject = transform.Find("Body").gameObject;
		playerWeapon = (WeaponScript)transform.Find("Weapon").GetComponent(typeof(WeaponScript));
		fragCount = 0;
		
		//загружаем компонент
		dominationInfo = (BaseInfoForDomination)gameObject.GetComponent(typeof(BaseInfoForDomination));
		//если игра не доминация - отключаем компонент
		if (!GamePlayOptions.isDominationGame)
		dominationInfo.enabled = false;
		
		Initialize();
	}
	
	public virtual void  ApplyDamage(float damage,GameObject emmiterObject)
	{
		StartCoroutine(ApplyDamage(damage,emmiterObject,false));
	}
	//Применяем урон к шару
	public virtual IEnumerator  ApplyDamage(float damage,GameObject emmiterObject, bool isAcid)
	{
		AI AIObject = null;
		
		//если идет сейчас фаза "разогрева"
		//или же сам шарик уже кем-то убит то 
		//метод должен завершить свою работу
		if ((NetworkOptions.inWarmUp) || (healthPoints <= 0))
		yield break;
		
		//Определяем у кого бот сложный или средний и применяем к нему урон, умноженный на коэффициент поглощения.
		if (gameObject.tag == "Enemy")
		{
			AIObject = (AI)gameObject.GetComponent(typeof(AI));
			
			// Medium and hard bots take scaled damage through their absorb factors. Other bots
			// take it unchanged.
			if (AIObject.BotComplexity == BOT_COMPLEXITY_TYPES.MEDIUM_BOT)
			damage *= GamePlayOptions.DamageAbsorbForMediumBot;
			else
			if (AIObject.BotComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT)
			damage *= GamePlayOptions.DamageAbsorbForHardBot;
		}
		
		/*Если у бота или игрока есть бонус неуязвимости, то он получит в два
		раза меньше урона*/
		if (hasInvul)
		damage *= 0.5f;
		
		/*если ущерб нано кислота (isAcid) - то весь ущерб идет на здоровье
		минуя запас патронов*/
		if (!isAcid && (ammoPoints > 0))
		{
			ammoPoints -= damage;
			if (ammoPoints < 0)
			{
				healthPoints -= -ammoPoints;
				ammoPoints = 0;
			}
		}
		else
		healthPoints -= damage;
		
		//Если шарик убит
		if (healthPoints <= 0)
		{
			//очищаем табло здоровье аммо
			if ((gameObject.tag == "Player") && (healthControls != null))
			{
				healthControls.changeHealthCircleColor(0);
				healthControls.changeAmmoCircleColor(0);
			}
			
			if (emmiterObject != null)
			{
				BallHealthSystem emmiterHealthSystem = (BallHealthSystem)emmiterObject.GetComponent(typeof(BallHealthSystem));
				
				//если не запущена доминация или командный дуэл 
				if (!GamePlayOptions.isDominationGame && !GamePlayOptions.isTeamDeathmatch 
					|| (emmiterHealthSystem.teamNumber != teamNumber))
				{
					// A self-kill takes one frag away, but never below zero.
					if (emmiterObject == gameObject)
					emmiterHealthSystem.fragCount = Mathf.Max(0, emmiterHealthSystem.fragCount - 1);
					else
					emmiterHealthSystem.fragCount++;
					
					//ссылка на компонент отвечающий за отображение табло со всеми-всеми фраглимит-посчетом
					FragsSystemScript fragsSystem = (FragsSystemScript)FindObjectOfType(typeof(FragsSystemScript));
					
					//при уничтожении шарика, обновляем инфу, чтобы на табло высветился посчет учитывающий последнего уничтоженного шарика
					if (fragsSystem != null)
					fragsSystem.updateFragGUI = true;
				}
			}
			
			if ((emmiterObject != null) && (emmiterObject.tag == "Player"))
			KillInfo.ShowIKill(gameObject.name);
			
			Vector3 emmiterPosition = 
				(emmiterObject != null) ? emmiterObject.transform.position : Vector3.zero;
			// Empty for self-kills and for damage with no source, so the kill message shows no
			// killer name.
			WhoKilledMe = ((emmiterObject != null) && (emmiterObject!= gameObject))? emmiterObject.name : string.Empty;
			yield return StartCoroutine("Die", emmiterPosition);
		}
		else
		{
			//это используется в режиме доминации - активизирует "темку"
			dominationInfo.isAttacked = true;
			
			if ((gameObject.tag == "Player") && (healthControls != null))
			{
				healthControls.changeHealthCircleColor(healthPoints);
				healthControls.changeAmmoCircleColor(ammoPoints);
			}
			
			//Если black - речь идет о БОТЕ
			if (gameObject.tag == "Enemy")
			{
				if (AIObject.IsNecessaryRetreatMove())
				{
					//если ситуация критическая начинает опасное слежение и маневры.
					AIObject.StartRetreatMove();
				}	
				else
				{
					if (AIObject.BotComplexity == BOT_COMPLEXITY_TYPES.MEDIUM_BOT)
					{
						if (healthPoints <= healthLimitForSearch)
						{
							AIObject.FindNearestHealthBox(null);
						}
						else
						{
							if ((AIObject.startTurningMovement == false))
							{
								AIObject.StartTurningMovement();
							}
						}
					}
				}
			}
		}
	}
	
	//применение ударной энергии в сетевом режиме
	public virtual void  NetApplyDamage(float damage,Vector3 emmiterPosition,NetworkViewID emmiterViewID)
	{
		NetApplyDamage(damage,emmiterPosition,emmiterViewID,false);
	}
	
	//применение ударной энергии в сетевом режиме
	public virtual void  NetApplyDamage(float damage,Vector3 emmiterPosition,NetworkViewID emmiterViewID,bool isAcid)
	{
		// Invulnerability halves the damage here, before the RPC, so every client subtracts the
		// same amount. The receiving RPC does not halve it again.
		networkView.RPC("RPCNetApplyDamage",RPCMode.All,((hasInvul) ? damage * 0.5f : damage),
		                emmiterPosition.x,emmiterPosition.y,emmiterPosition.z,emmiterViewID,isAcid);
	}
	
	[RPC]
	public virtual object RPCNetApplyDamage(float damage,float emmiterPositionX,float emmiterPositionY,float emmiterPositionZ,NetworkViewID emmiterViewID,bool isAcid)
	{
		NetAI AIObject;
		// This runs on every client through RPCMode.All. The early exit for dead or warm-up balls
		// stops a second hit from scoring another kill.
		if ((NetworkOptions.inWarmUp) || (healthPoints <= 0)) return null;
		
		//determine the emmiter position
		Vector3 emmiterPosition = new Vector3(emmiterPositionX,emmiterPositionY, emmiterPositionZ);
		
		/*если ущерб нано кислота (isAcid) - то весь ущерб идет на здоровье
		минуя запас патронов*/
		if (!isAcid && (ammoPoints > 0))
		{
			ammoPoints -= damage;
			if (ammoPoints < 0)
			{
				healthPoints -= -ammoPoints;
				ammoPoints = 0;
			}	
		}
		else
		healthPoints -= damage;
		
		if (healthPoints <= 0)
		{
			
			NetworkView myView = GameSingleton.NetPRC.warBall.networkView;
			//является ли уничтоженный шарик - игроком и наш ли объект стрелял во время прикосновения к шарику
			if ((myView.isMine) && (myView.viewID == emmiterViewID))
			KillInfo.ShowIKill(gameObject.name);
			
			//Будут только на одном мастер-устройстве
			if (networkView.isMine)
			{
				//очищаем табло здоровье аммо
				if ((gameObject.tag == "Player") && (healthControls != null))
				{
					healthControls.changeHealthCircleColor(0);
					healthControls.changeAmmoCircleColor(0);
				}
				
				/*если уничтоженный шарик не последнего стрелявший
				  и при этом режим доминации не активен*/
				 
				if (emmiterViewID != NetworkViewID.unassigned)
				{
					//получаем доступ к NetCommonDatas - при помощи этого компонента обрабатываем все параметры в сетевом режиме
					NetCommonDatas NCD = (NetCommonDatas)FindObjectOfType(typeof(NetCommonDatas));
					
					//при уничтожении шарика, увеличиваем фраги стрелявшего
					if (!GamePlayOptions.isDominationGame && !GamePlayOptions.isTeamDeathmatch ||
					(teamNumber != NCD.GetTeamNumberOfPlayerWithNetViewID(emmiterViewID)))
					NCD.IncreaseFragsFor(emmiterViewID, (emmiterViewID == networkView.viewID));
				}
				
				//при смерти синхронизируем пораметры с остальными клиентами
				networkView.RPC("RPCDie", RPCMode.All,emmiterPosition.x, 
				                emmiterPosition.y, 
				                emmiterPosition.z,
				                ((emmiterViewID == NetworkViewID.unassigned) || (emmiterViewID == networkView.viewID) ?
			                    string.Empty : GameSingleton.NM.getNameByNetworkViewID(emmiterViewID.ToString())));
			}
		}
		else
		{
			if ((gameObject.tag == "Player") && (healthControls != null))
			{
				healthControls.changeHealthCircleColor(healthPoints);
				healthControls.changeAmmoCircleColor(ammoPoints);
			}
			
			//Если black - речь идет о БОТЕ
			if (gameObject.tag == "Enemy")
			{
				AIObject = (NetAI)gameObject.GetComponent(typeof(NetAI));
				if (AIObject.enabled)
				{
					
					
					if (AIObject.IsNecessaryRetreatMove())
					{
						//если ситуация критическая начинает опасное слежение и маневры.
						AIObject.StartRetreatMove();
					}	
					else
					{
						if (AIObject.BotComplexity == BOT_COMPLEXITY_TYPES.MEDIUM_BOT)
						{
							if (healthPoints <= healthLimitForSearch)
							{
								AIObject.FindNearestHealthBox(null);
							}
							else
							{
								if ((AIObject.startTurningMovement == false))
								{
									AIObject.StartTurningMovement();
								}
							}
						}
					}
					
				}
			}
		}return null;
	}
	
	[RPC]
	public virtual void  RPCDie(float emmiterPositionX, float emmiterPositionY, float emmiterPositionZ, string KillerName)
	{
		WhoKilledMe = KillerName;
		Die(new Vector3(emmiterPositionX,emmiterPositionY,emmiterPositionZ));
	}
	
	//шарик уничтожается
	public virtual void  Die(Vector3 emmiterPosition)
	{
		//get all enemies
		GameObject[] UASenemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Every bot is told this target died, so it can drop the ball as a target.
		for (int i = 0;i < UASenemies.Length;i++)
		{
			BaseAI ObjectOfAI = (BaseAI)UASenemies[i].GetComponent(typeof(BaseAI));
			ObjectOfAI.targetDie(transform);
		}
		
		//Instantiate explosion effect
		Instantiate(explosionAnim, transform.position + new Vector3(0, 0.5f,0),explosionAnim.transform.rotation);
		//Instantiate die effect
		Instantiate(GameSingleton.SM.dieSound, transform.position, Quaternion.identity);
		
		//Instantiate blood effect
		GameObject newBlood = (GameObject)Instantiate(bloodAnim,transform.position,bloodAnim.transform.rotation);
		newBlood.transform.LookAt(emmiterPosition);
		
		Vector3 angles = newBlood.transform.rotation.eulerAngles;
		// The blood keeps the yaw of the direction it faces, turned by 90, with its tilt forced to
		// 270.
		newBlood.transform.rotation = Quaternion.Euler(270,angles.y + 90,angles.z);
		
		if ((NetworkOptions.isNetworkGame)  || (gameObject.tag == "Player"))
		{
			
			if (!NetworkOptions.isNetworkGame ||
			    ((networkView.isMine) && (gameObject.tag == "Player")))
			{
				print("WhoKilledMe = " + WhoKilledMe);
				KillInfo.Show(WhoKilledMe);
			}
		}
		
		
		RespawnScript currentRS;
		
		
		
		//respawn clear ball;
		currentRS = (RespawnScript)GameObject.Find("RespawnScript").GetComponent(typeof(RespawnScript));
		
		if (gameObject.tag == "Player")
		{
			if (NetworkOptions.isNetworkGame)
			{
				NetPlayerRelativeControl iControl = (NetPlayerRelativeControl)FindObjectOfType(typeof(NetPlayerRelativeControl));
				
				//если шарик убит,а руккоятка пуста и идет движение шарика - отключаем его
				if (iControl.warBall.position == transform.position)
				{
					iControl.stopMoving = true;
					iControl.rotateJoystick.stopMoving = true;
				}
			}
			else
			{
				PlayerRelativeControl pControl = (PlayerRelativeControl)FindObjectOfType(typeof(PlayerRelativeControl));
				
				pControl.stopMoving = true;
				pControl.rotateJoystick1.stopMoving = true;
			}
			
			/*Если происходит игра против ботов, необходимо за счет особого метода 
			отключить слежение ботов за шариком, как за ценью*/
			if (!NetworkOptions.isNetworkGame)
			AIManager.refreshTargetObjects(transform, true);
			
			// The player object is hidden and moved to DieLayer rather than destroyed, because the
			// respawn script reuses the same object.
			bodyObject.SetActiveRecursively(false);
			gameObject.layer = LayerMask.NameToLayer("DieLayer");
			
			//respawn player ball
			currentRS.instantiateNewObject(gameObject);
		}
		else
		{
			// Bot invokes are stopped before the bot leaves the AI manager, so none fire while it
			// waits to respawn.
			BaseAI babAI = (BaseAI)gameObject.GetComponent(typeof(BaseAI));
			babAI.StopAllInvokesAfterDie();
			GameSingleton.AIM.deleteEnemyObject(gameObject);
			
			//respawn bot ball
			currentRS.instantiateNewObject(gameObject);
		}
	}
	
	public virtual void  SetNameTo(string newName)
	{
		// AllBuffered lets players who join later also get the name.
		networkView.RPC("RPCSetNameTo",RPCMode.AllBuffered,newName);
	}
	
	
	[RPC]
	public virtual void  RPCSetNameTo(string newName)
	{
		gameObject.name = newName;
	}
	
	//передача эффекта фитча в сетевом режиме
	public virtual void  SetFitchEffect(string fitchName,bool isActive)
	{
		// Nothing is sent while the object is inactive.
		if (gameObject.active)
		networkView.RPC("RPCSetFitchEffect",RPCMode.All,fitchName,isActive);
	}
	
	//передача эффекта фитча в сетевом режиме
	[RPC]
	public virtual void  RPCSetFitchEffect(string fitchName,bool isActive)
	{
		if (fitchName == "fx_god")
		hasInvul = isActive;
		else
		if (fitchName == "fx_shuriken")
		hasTaran = isActive;
		else
		if (fitchName == "fx_devil")
		{
			WeaponScript wScript = (WeaponScript)transform.Find("Weapon").gameObject.GetComponent(typeof(WeaponScript));
			wScript.hasQuad = isActive;
		}
		
		// The effect is a child of Body named exactly fitchName.
		transform.Find("Body").Find(fitchName).gameObject.active = isActive;
	}
	
	public virtual void  Update()
	{
		// Each ball's own timer is its cooldown as a taran victim. Attackers set it on the target,
		// not on themselves.
		if (TaranApplyDamageTimer > 0)
		TaranApplyDamageTimer -= Time.deltaTime;
		
		//обеспечивает нанесение максимального урона вражескому шарику,
		//которой не может уклонится и его нельзя ни заметить не заблокировать
		Transform[] tmpTargets = null;
		if (hasTaran && bodyObject.active)
		{
			// Taran damage is applied only offline or by the owner, so a hit is not sent once per
			// client.
			if (!NetworkOptions.isNetworkGame || networkView.isMine)
			{
				if (!NetworkOptions.isNetworkGame)
				{
					if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
					{
						tmpTargets = AIM.getTargetsObjectsForTeam(teamNumber);
					}
					else tmpTargets = AIManager.targetsObjects;
				}
				else
				{
					GameObject[] gameobjects = NM.getTargetsObjectsForTeam(teamNumber);
					
					tmpTargets = new Transform[gameobjects.Length];
					for (int i = 0; i<gameobjects.Length; i++)
					{
						GameObject iObj = gameobjects[i];
						// The list from NM may contain null entries. Those slots stay null and are
						// skipped below.
						if (iObj != null)
						tmpTargets[i] = iObj.transform;
					}
				}
				
				for (int i = 0;i<tmpTargets.Length;i++)
				//determine Taran radius
				if (tmpTargets[i] != null)
				{
					// The self, dead and cooldown checks together mean a victim inside the radius
					// is hit at most once per taranApplyTimer seconds.
					if ((tmpTargets[i] != transform) &&
					    (((BallHealthSystem)tmpTargets[i].gameObject.GetComponent(typeof(BallHealthSystem))).healthPoints > 0) &&
					    (((BallHealthSystem)tmpTargets[i].gameObject.GetComponent(typeof(BallHealthSystem))).TaranApplyDamageTimer <= 0) &&
					    (Vector3.Distance(transform.position,tmpTargets[i].position)<GamePlayOptions.taranRadius)
					    )
					{
						((BallHealthSystem)tmpTargets[i].gameObject.GetComponent(typeof(BallHealthSystem))).TaranApplyDamageTimer = GamePlayOptions.taranApplyTimer;
						if (NetworkOptions.isNetworkGame)
						{
							((BallHealthSystem)tmpTargets[i].gameObject.GetComponent(typeof(BallHealthSystem))).NetApplyDamage(GamePlayOptions.taranDamage,
							transform.position,networkView.viewID);
							
							Network.Instantiate(taranEffectAnimation, tmpTargets[i].position, taranEffectAnimation.transform.rotation,0);
						}
						else
						{
							((BallHealthSystem)tmpTargets[i].gameObject.GetComponent(typeof(BallHealthSystem))).ApplyDamage(GamePlayOptions.taranDamage, gameObject);
							
							Instantiate(taranEffectAnimation, tmpTargets[i].position, taranEffectAnimation.transform.rotation);
						}
					}
				}
			}
		}
		
		
	}
}
