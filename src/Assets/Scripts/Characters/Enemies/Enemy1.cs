/*
 * Runs a scripted enemy whose six WaveN methods each drive one bullet pattern, keyed to the base
 * class's _Flame counter. Each wave starts with a setup phase. That phase snaps the enemy back to
 * its Awake position until _Flame reaches 60 or 30. It then refills _Prefabs from Resources,
 * writes Ecstasy or Damage values into the loaded prefabs, sets that wave's initWave flag and
 * zeroes _Flame. After setup, the method spawns EnemyAttack instances at modulo steps of _Flame,
 * each with a unit _Direction and a Speed, parented under this enemy. Each method zeroes _Flame at
 * the end of its own cycle length. The waves share state through _Prefabs, v and _TargetPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy1 : EnemyBase
{
	/// <summary>
	/// Holds the current wave's attack prefabs. Each wave's setup clears and refills the list, and
	/// index meanings differ per wave. The spawn code indexes it directly, so a wave's setup must
	/// finish before its firing branch runs.
	/// </summary>
	List<GameObject> _Prefabs;
	GameObject _atkTutorial;
	/// <summary>
	/// Each wave's setup phase writes this position back into the transform on every call, so the
	/// enemy holds still here until setup completes.
	/// </summary>
	Vector3 _InitPosition;
	/// <summary>
	/// Horizontal goal used by Wave3. It starts at the current position and flips between the two
	/// side edges each 180-frame cycle.
	/// </summary>
	Vector3 _MovePosition;
	/// <summary>
	/// Vector from the enemy to the hero, captured by Wave2 and Wave5. Wave5's fan at _Flame 0 runs
	/// before that cycle's capture at 30, so it reads whatever value was stored earlier.
	/// </summary>
	Vector3 _TargetPosition;
	/// <summary>
	/// In Wave1 this is an escalation level raised each cycle. In Wave2 it latches the single hero
	/// capture per burst window. The other waves zero it at setup and at cycle end.
	/// </summary>
	int v;
	/// <summary>
	/// Three beam directions chosen at _Flame 30 of each Wave4 cycle and reused by every volley in
	/// that cycle's beam window.
	/// </summary>
	Vector3[] laser1;
	/// <summary>
	/// Indexed by wave number minus one, so Wave1 writes 3 and Wave6 writes 13 into its Ecstasy
	/// prefab. As public fields, values set in the Unity Inspector replace these initializers.
	/// </summary>
	public int[] Esct_Pts = { 3, 5, 7, 9, 11, 13,};
	/// <summary>
	/// Only index 0 is read. Every damaging prefab in every wave receives this one value.
	/// </summary>
	public int[] Damage_Pts = { 3, };

	/// <summary>
	/// Captures the spawn position before any wave moves the enemy, so later setup phases can
	/// return to it.
	/// </summary>
	private void Awake()
	{
		_InitPosition = gameObject.transform.position;
		_Prefabs = new List<GameObject>();
		Stage = 1;
		// Loaded once here; it is instanced only by Wave1's tutorial branch.
		_atkTutorial = Resources.Load("Prefabs/EnemyAttackTutorial") as GameObject;
	}

	public override void Wave1()
	{
		// While the hero's tutorial flag is set, only aimed tutorial shots are fired and the
		// normal setup is held off.
		if (Hero.Instance.FirstTutorial)
		{
			// Together with the reset at 120 below, this fires at _Flame 59 and 119 of each cycle.
			if (_Flame % 60 == 59)
			{
				GameObject atkObject = Instantiate(_atkTutorial,transform.position, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				// Vector from the enemy to the hero. It is made unit length so that Speed alone
				// sets the shot's pace.
				Vector3 toHero = new Vector3(Hero.Instance.transform.position.x - transform.position.x, Hero.Instance.transform.position.y - transform.position.y, Hero.Instance.transform.position.z - transform.position.z);
				atk._Direction = toHero;
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 2.0f;
				// Parenting makes each shot a child of this enemy, so destroying the enemy's
				// GameObject also destroys its live shots.
				atkObject.transform.SetParent(gameObject.transform);
			}
		}
		else if (!initWave1)
		{
			Debug.Log("W1");
			// Setup phase: the position is reset on every call until _Flame reaches 60.
			transform.position = _InitPosition;
			if (_Flame == 60)
			{
				// Writing into the loaded prefab assets means each later Instantiate copy inherits
				// these Ecstasy and Damage values.
				_Prefabs.Clear();
				_Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_d") as GameObject);
				_Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[0];
				_Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				initWave1 = true;
				// Zeroing _Flame starts the firing pattern below on a fresh count.
				_Flame = 0;
			}
		}
		else
		{
			// At _Flame 0 every modulo test matches, so all streams currently enabled fire on the
			// same call.
			if (_Flame % 30 == 0)
			{
				GameObject atkObject = Instantiate(_Prefabs[0], transform.position, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				// Aims at a random x between lb.x and rb.x with y = lb.y and z = 1, then
				// normalizes. Each shot in a volley therefore gets its own spread.
				atk._Direction = new Vector3(UnityEngine.Random.Range(lb.x, rb.x), lb.y, 1f);
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			if (_Flame % 20 == 0)
			{
				GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = new Vector3(UnityEngine.Random.Range(lb.x, rb.x), lb.y, 1f);
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			// Extra streams unlock as v grows. With v = 0 there are the 30- and 20-frame streams.
			// v = 1 adds a 15-frame stream, v = 2 a 10-frame one and v = 3 a 5-frame one.
			if (v > 0 && _Flame % 15 == 0)
			{
				GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = new Vector3(UnityEngine.Random.Range(lb.x, rb.x), lb.y, 1f);
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			if (v > 1 && _Flame % 10 == 0)
			{
				GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = new Vector3(UnityEngine.Random.Range(lb.x, rb.x), lb.y, 1f);
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			if (v > 2 && _Flame % 5 == 0)
			{
				GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = new Vector3(UnityEngine.Random.Range(lb.x, rb.x), lb.y, 1f);
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
		}
		// This block sits outside all three branches, so it also runs during the tutorial and
		// setup phases and v can climb then too. v stops at 4, which acts the same as 3 because
		// the highest test is v > 2.
		if (_Flame >= 120)
		{
			_Flame = 0;
			if (v < 4)
			{
				v++;
			}
		}
	}

	public override void Wave2()
	{
		// Setup holds until _Flame hits 60 and loads five prefabs. The firing code below reads
		// only indices 0 and 1.
		if (!initWave2)
		{
			Debug.Log("W2");
			transform.position = _InitPosition;
			if (_Flame == 60)
			{
				_Prefabs.Clear();
				_Prefabs.Add(Resources.Load("Prefabs/kome_k") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_d") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_f") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_i") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_e") as GameObject);
				_Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[1];
				_Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				_Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				_Prefabs[3].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				_Prefabs[4].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				initWave2 = true;
				_Flame = 0;
			}
		}
		else
		{
			// Recomputed on every call and shared by whichever edge shot fires this call. The x
			// range is inset by 0.1 on each side.
			Vector3 rand = new Vector3(UnityEngine.Random.Range(lb.x + 0.1f, rb.x - 0.1f), lb.y, 1f);
			// Example of the else-if chain: _Flame 1 fires [0] from the left and 3 fires [0] from
			// the right. 5 and 7 fire [1] from left and right. 13 and 15 fire nothing. Values with
			// remainder 5 or 7 mod 16 never match the first two tests, so the chain has no
			// clashes.
			if (_Flame % 8 == 1)
			{
				GameObject atkObject = Instantiate(_Prefabs[0], new Vector3(lt.x + 0.3f, lt.y, 1.0f), Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = rand;
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			else if (_Flame % 8 == 3)
			{
				GameObject atkObject = Instantiate(_Prefabs[0], new Vector3(rt.x - 0.3f, lt.y, 1.0f), Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = rand;
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			else if (_Flame % 16 == 5)
			{
				GameObject atkObject = Instantiate(_Prefabs[1], new Vector3(lt.x + 0.3f, lt.y, 1.0f), Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = rand;
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			else if (_Flame % 16 == 7)
			{
				GameObject atkObject = Instantiate(_Prefabs[1], new Vector3(rt.x - 0.3f, lt.y, 1.0f), Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = rand;
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 1.0f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			// Aimed burst: from _Flame 20 to 40, a shot every 5 frames toward the captured hero
			// vector, up to five shots per cycle.
			if (_Flame >= 20 && _Flame <= 40)
			{
				// The latch captures the hero direction once, on the first call in the window, so
				// the whole burst follows one fixed line.
				if (v == 0)
				{
					_TargetPosition = Hero.Instance.transform.position - transform.position;
					v = 1;
				}
				if (_Flame % 5 == 0)
				{
					GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					atk._Direction = _TargetPosition;
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					atk.Speed = 1.5f;
					atkObject.transform.SetParent(gameObject.transform);
				}
				// Releases the latch so the next cycle captures a fresh direction.
				if (_Flame == 40)
				{
					v = 0;
				}
			}
		}
		// Ends the 60-frame cycle. Clearing v here also releases the latch if the burst window was
		// skipped.
		if (_Flame >= 60)
		{
			_Flame = 0;
			v = 0;
		}
	}

	public override void Wave3()
	{
		if (!initWave3)
		{
			Debug.Log("W3");
			transform.position = _InitPosition;
			// Setup completes at _Flame 30. Because _MovePosition is set to the current position,
			// the enemy does not move during the first cycle.
			if (_Flame == 30)
			{
				_Prefabs.Clear();
				_Prefabs.Add(Resources.Load("Prefabs/kome_k") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_i") as GameObject);
				_Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[2];
				_Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				initWave3 = true;
				_Flame = 0;
				v = 0;
				_MovePosition = transform.position;
			}
		}
		else
		{
			// After _Flame 30 the enemy steps 0.02 per call toward _MovePosition.x and snaps once
			// it is within 0.01. For example, a gap of 1.0 takes 50 calls to close.
			if (_Flame > 30)
			{
				if (Mathf.Abs(transform.position.x - _MovePosition.x) <= 0.01f)
				{
					transform.localPosition = _MovePosition;
				}
				else if (transform.position.x - _MovePosition.x > 0)
				{
					transform.Translate(new Vector3(-0.02f, 0, 0));
				}
				else
				{
					transform.Translate(new Vector3(0.02f, 0, 0));
				}
			}
			if (_Flame % 4 == 0)
			{
				// Damaging drops spawn at a random x, with y drawn from a 0.4-tall band just below
				// lt.y / 2, then fall at speed 0.7.
				Vector3 pos = new Vector3(UnityEngine.Random.Range(lb.x, rb.x), UnityEngine.Random.Range(lt.y / 2 - 1, lt.y / 2 - 0.6f), 1.0f);
				GameObject atkObject = Instantiate(_Prefabs[1], pos, Quaternion.identity) as GameObject;
				EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
				atk._Direction = new Vector3(0, lb.y, 1.0f);
				atk._Direction = atk._Direction / atk._Direction.magnitude;
				atk._Direction.Normalize();
				atk.Speed = 0.7f;
				atkObject.transform.SetParent(gameObject.transform);
			}
			// Four 21-frame fan windows, separated by 19-frame gaps, within the 180-frame cycle.
			if ((_Flame >= 20 && _Flame <= 40)
				|| (_Flame >= 60 && _Flame <= 80)
				|| (_Flame >= 100 && _Flame <= 120)
				|| (_Flame >= 140 && _Flame <= 160))
			{
				if (_Flame % 5 == 0)
				{
					for (int i = 0; i < 5; i++)
					{
						// In the second and fourth windows the loop stops after four shots, so
						// those fans have an even count.
						if ((_Flame >= 60 && _Flame <= 80 || _Flame >= 140 && _Flame <= 160) && i == 4)
						{
							break;
						}
						GameObject atkObject = Instantiate(_Prefabs[0], transform.position, Quaternion.identity) as GameObject;
						EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
						// The first and third windows use x offsets 0, ±0.4 and ±0.8. The second
						// and fourth use ±0.2 and ±0.6, so consecutive fans fill each other's
						// gaps.
						if (_Flame >= 20 && _Flame <= 40 || _Flame >= 100 && _Flame <= 120)
						{
							switch (i)
							{
								case 0: atk._Direction = new Vector3(0, lb.y, 1.0f); break;
								case 1: atk._Direction = new Vector3(0.4f, lb.y, 1.0f); break;
								case 2: atk._Direction = new Vector3(0.8f, lb.y, 1.0f); break;
								case 3: atk._Direction = new Vector3(-0.4f, lb.y, 1.0f); break;
								case 4: atk._Direction = new Vector3(-0.8f, lb.y, 1.0f); break;
							}
						}
						else
						{
							switch (i)
							{
								case 0: atk._Direction = new Vector3(0.2f, lb.y, 1.0f); break;
								case 1: atk._Direction = new Vector3(0.6f, lb.y, 1.0f); break;
								case 2: atk._Direction = new Vector3(-0.2f, lb.y, 1.0f); break;
								case 3: atk._Direction = new Vector3(-0.6f, lb.y, 1.0f); break;
							}
						}
						atk._Direction = atk._Direction / atk._Direction.magnitude;
						atk._Direction.Normalize();
						atk.Speed = 1.5f;
						atkObject.transform.SetParent(gameObject.transform);
					}
				}
			}
		}
		// At the end of each 180-frame cycle the target flips sides. A target with x > 0 sends the
		// enemy toward lt.x + 0.3; otherwise it heads for rt.x - 0.3, keeping its current y.
		if (_Flame >= 180)
		{
			if (_MovePosition.x > 0)
			{
				_MovePosition = new Vector3(lt.x + 0.3f, gameObject.transform.position.y, 1.0f);
			}
			else
			{
				_MovePosition = new Vector3(rt.x - 0.3f, gameObject.transform.position.y, 1.0f);
			}
			_Flame = 0;
			v++;
		}
	}

	public override void Wave4()
	{
		if (!initWave4)
		{
			Debug.Log("W4");
			transform.position = _InitPosition;
			if (_Flame == 30)
			{
				_MovePosition = _InitPosition;
				_Prefabs.Clear();
				_Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/tama_e") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/tama_d") as GameObject);
				_Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[3];
				_Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				_Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				initWave4 = true;
				_Flame = 0;
				v = 0;
			}
		}
		else
		{
			// Beam window from _Flame 30 to 120. At 15-frame steps this gives seven volleys of
			// three beams per cycle.
			if (_Flame >= 30 && _Flame <= 120)
			{
				if (_Flame == 30)
				{
					// New random beam directions are chosen at the start of each window. x lies in
					// [-1, 1] and y = -1, so the beams always point downward.
					laser1 = new Vector3[3];
					laser1[0] = new Vector3(UnityEngine.Random.Range(-1f, 1f), -1, 0);
					laser1[1] = new Vector3(UnityEngine.Random.Range(-1f, 1f), -1, 0);
					laser1[2] = new Vector3(UnityEngine.Random.Range(-1f, 1f), -1, 0);
				}
				if (_Flame % 15 == 0)
				{
					for (int i = 0; i < 3; i++)
					{
						GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
						// A thin x scale makes each shot read as a beam.
						atkObject.transform.localScale = new Vector3(0.2f, 1, 1);
						EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
						atk._Direction = laser1[i];
						atk._Direction = atk._Direction / atk._Direction.magnitude;
						atk._Direction.Normalize();
						// Tilts each beam by 45 degrees per unit of x. For example, x = 0.5 gives
						// a 22.5-degree roll about z.
						atkObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, laser1[i].x * 45));
						atk.Speed = 1.2f;
						atkObject.transform.SetParent(gameObject.transform);
					}
				}
			}
			// Every 30 frames, three shots: index 1 uses _Prefabs[0] and indices 0 and 2 use
			// _Prefabs[2].
			if (_Flame % 30 == 0)
			{
				for (int i = 0; i < 3; i++)
				{
					GameObject atkObject = Instantiate((i % 2 == 1) ? _Prefabs[0] : _Prefabs[2],
						transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					Vector3 randVec = new Vector3(UnityEngine.Random.Range(-1f, 1f), -1, 0);
					atk._Direction = randVec;
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					// Random speed between 0.7 and 1.2, so shots in one volley separate as they
					// travel.
					atk.Speed = UnityEngine.Random.Range(0.7f, 1.2f);
					atkObject.transform.SetParent(gameObject.transform);
				}
			}
		}
		// At 120 the beam volley above fires on the same call before _Flame is zeroed.
		if (_Flame >= 120)
		{
			_Flame = 0;
			v = 0;
		}
	}

	public override void Wave5()
	{
		if (!initWave5)
		{
			Debug.Log("W5");
			transform.position = _InitPosition;
			if (_Flame == 30)
			{
				_Prefabs.Clear();
				_Prefabs.Add(Resources.Load("Prefabs/tama_k") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/arrow_d") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/tama_d") as GameObject);
				_Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[4];
				_Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				_Prefabs[2].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				initWave5 = true;
				_Flame = 0;
				v = 0;
			}
		}
		else
		{
			// A seven-shot fan fires every 60 frames; two randomly chosen slots use the Ecstasy
			// prefab and the rest use the damaging one.
			if (_Flame % 60 == 0)
			{
				// Integer Random.Range excludes its upper bound, so both picks fall in 0 to 5. The
				// loop redraws rand2 until it differs from rand1.
				int rand1 = UnityEngine.Random.Range(0, 6);
				int rand2 = rand1;
				while (rand1 == rand2)
				{
					rand2 = UnityEngine.Random.Range(0, 6);
				}
				for (int i = 0; i < 7; i++)
				{
					GameObject prefab = (rand1 == i || rand2 == i) ? _Prefabs[0] : _Prefabs[2];
					GameObject atkObject = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					switch (i)
					{
						// Each slot has a fixed x from 1.0 down to -1.0. The y comes from the last
						// captured hero vector, so the fan's downward tilt follows it.
						case 0: atk._Direction = new Vector3(1.0f, _TargetPosition.y, 1.0f); break;
						case 1: atk._Direction = new Vector3(0.6f, _TargetPosition.y, 1.0f); break;
						case 2: atk._Direction = new Vector3(0.3f, _TargetPosition.y, 1.0f); break;
						case 3: atk._Direction = new Vector3(0, _TargetPosition.y, 1.0f); break;
						case 4: atk._Direction = new Vector3(-0.3f, _TargetPosition.y, 1.0f); break;
						case 5: atk._Direction = new Vector3(-0.6f, _TargetPosition.y, 1.0f); break;
						case 6: atk._Direction = new Vector3(-1.0f, _TargetPosition.y, 1.0f); break;
					}
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					atk.Speed = 1f;
					atkObject.transform.SetParent(gameObject.transform);
				}
			}
			// Arrow window from _Flame 30 to 160, with volleys on multiples of 8 (32 through 160,
			// which is 17 volleys).
			if (_Flame >= 30 && _Flame <= 160)
			{
				if (_Flame == 30)
				{
					// The hero vector is captured once per cycle, at the start of the window.
					_TargetPosition = Hero.Instance.transform.position - transform.position;
				}
				if (_Flame % 8 == 0)
				{
					GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					// The side arrows are offset in x by (180 - _Flame) * 0.004, so the spread
					// narrows over the window. At _Flame 32 the offset is 0.592; at 160 it is
					// 0.08.
					atk._Direction = new Vector3(_TargetPosition.x - (180 - _Flame) * 0.004f, _TargetPosition.y, _TargetPosition.z);
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					atk.Speed = 1.2f;
					atkObject.transform.SetParent(gameObject.transform);
				}
				if (_Flame % 8 == 0)
				{
					GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					// This arrow and the next one use the same unaimed-offset direction straight
					// along the captured vector.
					atk._Direction = _TargetPosition;
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					atk.Speed = 1.2f;
					atkObject.transform.SetParent(gameObject.transform);
				}
				if (_Flame % 8 == 0)
				{
					GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					atk._Direction = _TargetPosition;
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					atk.Speed = 1.2f;
					atkObject.transform.SetParent(gameObject.transform);
				}
				if (_Flame % 8 == 0)
				{
					GameObject atkObject = Instantiate(_Prefabs[1], transform.position, Quaternion.identity) as GameObject;
					EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
					atk._Direction = new Vector3(_TargetPosition.x + (180 - _Flame) * 0.004f, _TargetPosition.y, _TargetPosition.z);
					atk._Direction = atk._Direction / atk._Direction.magnitude;
					atk._Direction.Normalize();
					atk.Speed = 1.2f;
					atkObject.transform.SetParent(gameObject.transform);
				}
			}
		}
		// Ends the 180-frame cycle.
		if (_Flame >= 180)
		{
			_Flame = 0;
			v = 0;
		}
	}

	public override void Wave6()
	{
		if (!initWave6)
		{
			Debug.Log("W6");
			transform.position = _InitPosition;
			if (_Flame == 30)
			{
				_Prefabs.Clear();
				_Prefabs.Add(Resources.Load("Prefabs/kome_k") as GameObject);
				_Prefabs.Add(Resources.Load("Prefabs/kome_d") as GameObject);
				_Prefabs[0].GetComponent<EnemyAttack>().Ecstasy = Esct_Pts[5];
				_Prefabs[1].GetComponent<EnemyAttack>().Damage = Damage_Pts[0];
				initWave6 = true;
				_Flame = 0;
				v = 0;
			}
		}
		else
		{
			// Every 10 frames a damaging drop falls. Only on multiples of 20 does a slower Ecstasy
			// shot also rise from the bottom.
			if (_Flame % 10 == 0)
			{
				for (int i = 0; i < 2; i++)
				{
					if (i == 0)
					{
						// Drops start at a random inset x at height lt.y / 2 and head toward y =
						// lb.y at speed 0.7.
						Vector3 pos = new Vector3(UnityEngine.Random.Range(lb.x + 0.1f, rb.x - 0.1f), lt.y / 2, 1.0f);
						GameObject atkObject = Instantiate(_Prefabs[1], pos, Quaternion.identity) as GameObject;
						EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
						atk._Direction = new Vector3(0, lb.y, 1.0f);
						atk._Direction = atk._Direction / atk._Direction.magnitude;
						atk._Direction.Normalize();
						atk.Speed = 0.7f;
						atkObject.transform.SetParent(gameObject.transform);
					}
					else if (_Flame % 20 == 0)
					{
						// Rising shots start at a random inset x on lb.y and head toward y = lt.y
						// at speed 0.4.
						Vector3 pos = new Vector3(UnityEngine.Random.Range(lb.x + 0.1f, rb.x - 0.1f), lb.y, 1.0f);
						GameObject atkObject = Instantiate(_Prefabs[0], pos, Quaternion.identity) as GameObject;
						EnemyAttack atk = atkObject.GetComponent<EnemyAttack>();
						atk._Direction = new Vector3(0, lt.y, 1.0f);
						atk._Direction = atk._Direction / atk._Direction.magnitude;
						atk._Direction.Normalize();
						atk.Speed = 0.4f;
						atkObject.transform.SetParent(gameObject.transform);
						break;
					}
				}
			}
		}

		// Ends the 180-frame cycle.
		if (_Flame >= 180)
		{
			_Flame = 0;
			v = 0;
		}
	}

}
