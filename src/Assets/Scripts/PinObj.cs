/*
 * Sets up a zombie pin, moves it when hit and breaks it apart. Start loads a model prefab named
 * after the object and falls back to pin001, then places it under the pin and starts a random idle
 * animation. It sets mass and the mesh collider from the ZombieParam found by the number in the
 * name. It also collects tagged child transforms up to three levels deep as detachable parts.
 * HitObject pushes the pin when the ball hits it and breaks it on layer 11 or BallEffect contact,
 * while Update breaks pins marked isEff after a second. BreakPin frees the parts, spawns blood,
 * awards points and money, counts the zombie and destroys the pin.
 */
using UnityEngine;
using System.Collections;

public class PinObj : MonoBehaviour
{
	//*********************************************
	// ユーザー設定可能なパラメータ
	//*********************************************
	public int							PinNumber = -1;			// ピン番号
	/// <summary>
	/// Start turns this trigger and its collider off when PinNumber is -1 or less.
	/// </summary>
	public SlowTigger					SlowTrigger;			// スロー発動トリガーの監視

	/// <summary>
	/// Set by BallCollider when it gives the pin an effect; Update then breaks the pin after one
	/// second.
	/// </summary>
	public bool							isEff = false;
	
	private bool m_isBreak = false;
	private float m_effTimer = 0;

    private Transform[] m_Parts = null;
	private ZombieParam m_Param = null;
			
	// ピン生成時の処理
	void Start()
	{
		// A name such as "Pin012" becomes "pin012", loads "Obj/Pin/pin012", and later gives zombie
		// id 12.
		string prefabname = transform.name.ToLower();
		
		// プレハブ読み込み
		GameObject prefab = Resources.Load("Obj/Pin/" + prefabname) as GameObject;
		if (prefab == null)
		{
			// Names with no matching prefab use the pin001 model.
			prefab = Resources.Load("Obj/Pin/pin001") as GameObject;
		}
		GameObject clone = Instantiate(prefab) as GameObject;
		if (clone == null)
		{
			return;
		}
		
		Transform child = clone.transform;
		
		child.parent = transform;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.Euler(0,0,0);
		child.localScale = Vector3.one;
		
		// Stops the default clip so AnimPlay can queue a random idle.
		child.animation.Stop();
		
		StartCoroutine(AnimPlay(child.gameObject));

		if (rigidbody != null)
        {
			// The name without "pin" must be digits, or int.Parse throws before mass is set.
			ZombieParam param = ParamManager.GetZombieParamId(
                int.Parse(prefabname.Replace("pin", string.Empty))
            );
			
			m_Param = param;
			if (param == null)
			{
				Debug.Log("Parameter is null !!! Zombie ID :: " + prefabname.Replace("pin", string.Empty));
			}

			if (param == null)
			{
				// With no parameters the pin gets mass 10 and keeps its collider mesh.
				rigidbody.mass = 10;
			}
			else
			{
				rigidbody.mass = param.weight;
				
				MeshCollider mesh = transform.GetComponent<MeshCollider>();
				if (mesh != null )
				{
					Mesh[] pinmesh = PinManager.GetPinMesh();
					// A weight of 40 or more uses pinmesh[1] as a non-convex mesh; lighter zombies
					// use pinmesh[0] as a convex mesh.
					if (param.weight >= 40)
                    {
						mesh.sharedMesh = pinmesh[1];
						mesh.convex = false;
					}
					else
					{
						mesh.sharedMesh = pinmesh[0];
						mesh.convex = true;
					}
				}
			}
		}
		
		PinManager.Instance.SetTag(child, PinManager.PIN_TAG, false);
		PinManager.Instance.SetEnableCollider(child, false);

		m_isBreak = false;
		m_effTimer = 0;

		// The first pass counts tagged transforms among children, grandchildren and
		// great-grandchildren, and the second pass fills them in the same order. Index therefore
		// ends equal to partsCount, and deeper levels are never collected.
		int partsCount = 0;
		int index = 0;
		
		foreach(Transform parts in transform)
		{
			if (parts.tag == PinManager.PIN_TAG)
			{
				partsCount++;
			}
			
			foreach(Transform parts2 in parts)
			{
				if (parts2.tag == PinManager.PIN_TAG)
				{
					partsCount++;
				}

                foreach (Transform parts3 in parts2)
                {
					if (parts3.tag == PinManager.PIN_TAG)
					{
						partsCount++;
					}
                }
			}
		}
		
		m_Parts = new Transform[partsCount];
		
		foreach(Transform parts in transform)
		{
			if (parts.tag == PinManager.PIN_TAG)
			{
				m_Parts[index] = parts;
				index++;
			}
			
			foreach(Transform parts2 in parts)
			{
				if (parts2.tag == PinManager.PIN_TAG)
				{
					m_Parts[index] = parts2;
					index++;
				}

                foreach (Transform parts3 in parts2)
                {
					if (parts3.tag == PinManager.PIN_TAG)
					{
						m_Parts[index] = parts3;
						index++;
					}
				}
			}
		}
		
		// Pins without a number never set off slow motion.
		if (PinNumber <= -1 && SlowTrigger != null)
		{
			SlowTrigger.enabled = false;
			SlowTrigger.collider.enabled = false;
		}
	}
	
	void Update()
	{
		if (m_isBreak == true)
		{
			return;
		}

		if (isEff == true)
		{
			m_effTimer += Time.deltaTime;

			// The timer only runs while the pin is unbroken, so at 60 fps a marked pin breaks on
			// about its 61st frame.
			if (m_effTimer > 1.0f)
			{
				BreakPin(false);
			}
		}
	}

    /// <summary>
    /// ビームによる破壊処理
    /// </summary>
    public void OnParticleCollision()
	{
		BreakPin(false);
	}

	/// <summary>
	/// 物体に当たった時の処理
	/// </summary>
	/// <param name="other"></param>
	public void OnCollisionEnter(Collision other)
	{
		HitObject(other.gameObject);
	}

	public bool HitObject(GameObject obj)
	{
		if (m_isBreak == true)
		{
			return false;
		}

		if (obj.layer == 11)	// Ray
		{
			BreakPin(false);
			SoundMan.PlaySE("zb_se_bloodsplash2", 0f, SoundMan.Instance.g_VolumeSE, false);
		}
		else if (obj.tag == "Ball")
		{
			float weight = 1;
			BallParam param = BallController.CrntBallParam;
			if (param != null)
			{
				weight = param.weight;
				if (weight < 0)
				{
					weight = 0.1f;
				}
			}
			
			Vector3 ballDir = BallController.ShootLength;
			Vector3 bcurveDir = GameManager.Instance.BallCtrl.CurveDir;
			// The push direction is ShootLength.x/10 plus the curve's x sideways and ShootLength.y
			// forward.
			Vector3 vc = new Vector3(ballDir.x / 10 + bcurveDir.x, 0, ballDir.y);
            Vector3 force = Vector3.zero;

			Vector3 hitDir = obj.transform.position - transform.position;
			
			// Lift is fixed at 20, and z is divided by mass here and again below, so it falls with
			// mass squared. For mass 10 and a z sum of 300, z = 30*200/10 = 600 and y = 20*200/10
			// = 400.
			force = new Vector3(vc.x + hitDir.x , 20, (vc.z + hitDir.z) / rigidbody.mass);

			rigidbody.AddForce(force * 200 / rigidbody.mass);
				
			if (PinManager.Instance.HitSound != null)
			{
				Instantiate(PinManager.Instance.HitSound);
			}
			
			BallController.StopSeRoll();
			
			// Pin 0 hit by a shot with ShootLength.y above 250 slows the frame rate briefly and
			// plays the burst sound.
			if (PinNumber == 0 && ballDir.y > 250)
			{
				GameManager.SetFpsRateDelay(0.1f, 0.075f);
				SoundMan.PlaySE("zb_se_pinburst", 0f, SoundMan.Instance.g_VolumeSE, false);
			}
			else
			{
				SoundMan.PlaySE("zb_se_ballhitpin", 0f, SoundMan.Instance.g_VolumeSE, false);
			}
			
			// HitObject returns false only for a pin that is already broken; every other path
			// returns true.
			return true;
		}
		else if (obj.transform.tag == "Pin")
		{
			SoundMan.PlaySE("zb_se_pinhitpin", 0f, SoundMan.Instance.g_VolumeSE, false);
		}
		else if (obj.transform.tag == "BallEffect")
		{
			BreakPin(true);
		}

		return true;
	}

	public void BreakPin(bool isBall)
	{
		if (m_isBreak) return;	// 倒れたピンは一度だけ壊す (GetPinCount が同じフレームに何度も呼ぶ)
		m_isBreak = true;
		
		// Turns off the pin's collider so the broken pin takes no more hits.
		collider.enabled = false;
			
		Vector3 ballDir = BallController.ShootLength * 0.01f;

		if (isBall == true)
		{
			BallParam param = BallController.CrntBallParam;
			// VelocityChange ignores mass, so the kick depends only on the shot, the random rolls
			// and the ball's weight.
			rigidbody.AddForce(
				ballDir.x * Random.Range(5f, 10f) / 2 * param.weight * 2,
				0,
				ballDir.y * Random.Range(1f, 10f) / 1,
				ForceMode.VelocityChange
			);
		}
		
		Transform blood = PinManager.GetBloodBase();
		if (blood != null)
		{
			Transform eff = Instantiate(blood) as Transform;
			if (eff != null)
			{
				eff.parent = transform;
				eff.transform.localPosition = Vector3.zero;
				eff.transform.position += new Vector3(0, 0.05f , -0.05f);
				eff.transform.rotation = Quaternion.identity;
				eff.transform.localScale = Vector3.one;

				// Moving the blood under Cleaner keeps its world position and stops it being
				// destroyed with the pin.
				eff.parent = PinManager.Instance.Cleaner;

				if (isBall == true)
				{
					SoundMan.PlaySE("zb_se_bloodsplash2", 0f, SoundMan.Instance.g_VolumeSE, false);
				}
				else
				{
					SoundMan.PlaySE("zb_se_bloodsplash1", 0f, SoundMan.Instance.g_VolumeSE, false);
				}
			}
		}
		
		for(int i = 0; i < m_Parts.Length; i++)
		{
			if (m_Parts[i] == null)
			{
				continue;
			}
			
			if (m_Parts[i].collider == null)
			{
				m_Parts[i].gameObject.AddComponent<BoxCollider>();
			}
			
			if (m_Parts[i].rigidbody == null)
			{
				m_Parts[i].gameObject.AddComponent<Rigidbody>();
			}

            // Each part gets a collider and rigidbody if it lacks them, leaves the pin, becomes
            // physical, moves under Cleaner and is destroyed after one second.
            m_Parts[i].parent = null;

			if (m_Parts[i].collider != null)
			{
				m_Parts[i].collider.enabled = true;
			}
			
			if (m_Parts[i].rigidbody != null)
			{
				m_Parts[i].rigidbody.isKinematic = false;
			}

			if (isBall == true && m_Parts[i].rigidbody != null)
			{
				Vector3 vc = Vector3.zero;

				// Scales the part's current velocity; the sideways factor can flip its direction.
				vc.x = m_Parts[i].rigidbody.velocity.x * Random.Range(-1.5f, 1.5f);
				vc.y = m_Parts[i].rigidbody.velocity.y * Random.Range( 0.5f, 0.8f);
				vc.z = m_Parts[i].rigidbody.velocity.z * Random.Range( 1.5f, 1.8f);

				m_Parts[i].rigidbody.velocity = vc;
			}

			m_Parts[i].parent = PinManager.Instance.Cleaner;
            Destroy(m_Parts[i].gameObject, 1.0f);
		}
		
		if (m_Param == null) { Destroy(gameObject); return; }	// パラメータの無いゾンビは点もお金も無し
		StateGameMain.BreakPoint += m_Param.zombiePoint;
		
		// The integer Random.Range excludes the maximum, so moneyMin 1 and moneyMax 5 give 1 to 4,
		// or 10 to 40 after the multiply.
		int money = Random.Range(m_Param.moneyMin, m_Param.moneyMax);
        money *= 10;

		if (money > 0)
		{
			PlayerState.Money += money;
		}

        // The zombie id is one-based, so id - 1 is the zero-based counter slot.
        PlayerState.AddZombieCount(m_Param.id - 1, 1);

		Destroy(gameObject);
	}
	
	public IEnumerator AnimPlay(GameObject obj)
	{
		// The integer range 0 to 3 picks idle0, idle1 or idle2.
		obj.animation.CrossFadeQueued("idle" + Random.Range(0, 3), 0);

		yield return new WaitForSeconds(Random.Range(0.5f, 0.7f));
		
		// The pin may have been destroyed during the wait, so the object and its animation are
		// checked again.
		if (obj != null && obj.animation != null)
		{
			obj.animation.CrossFadeQueued("idle" + Random.Range(0, 3), 10);
		}
	}

    /// <summary>
    /// Returns the array built in Start, which is null until Start has run.
    /// </summary>
    public Transform[] GetParts()
    {
        return m_Parts;
    }
}
