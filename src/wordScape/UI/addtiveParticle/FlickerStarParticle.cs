/*
 * Two ambient effects. After a half-second delay on Restart, FlickerStarParticle picks one random
 * position per maximum particle and runs a coroutine for each. Each coroutine waits a random 0 to
 * 4 whole seconds, then emits one particle at its position once every system duration plus 0.2 s.
 * MeteorParticle switches its child MeteorParticleSystem on for 3 seconds after each random wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



namespace wordScape.UI.addtiveParticle
{
	[RequireComponent(typeof(ParticleSystem))]
	public class FlickerStarParticle:MonoBehaviour
	{
		private ParticleSystem _starParticleSystem;
		private Vector3[] _particlePositions;

		void Start ()
		{
			_starParticleSystem = GetComponent<ParticleSystem>();
			// The array is sized once in Start, so Restart must run after Start.
			_particlePositions = new Vector3[_starParticleSystem.main.maxParticles];
		}

		public void Restart ()
		{
			Invoke("StartFlikerStarAnimtion",0.5f);
		}

		private void StartFlikerStarAnimtion ()
		{
			// Stops the earlier flicker coroutines so that repeated restarts do not stack
			// emitters.
			StopAllCoroutines ();
			for (int i = 0; i < _starParticleSystem.main.maxParticles; ++i)
			{
				// Positions fall in x from -5.2 to 5.3 and y from -9.1 to 9.1.
				_particlePositions [i] = new Vector3 (Random.Range (-5.2f, 5.3f), Random.Range (-9.1f, 9.1f));
			}
			for (var i = 0; i < _particlePositions.Length; i++)
			{
				StartCoroutine (FlickCorutine (i));
			}
		}

		IEnumerator FlickCorutine (int index)
		{
			yield return new WaitForSeconds (Random.Range (0, 5));
			while (true)
			{
				ParticleSystem.MainModule main = _starParticleSystem.main;
				yield return new WaitForSeconds (main.duration+0.2f);
				ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams { position = _particlePositions [index] };
				_starParticleSystem.Emit (ep, 1);
			}
		}
	}

	/// <summary>
	/// 流星特效
	/// </summary>
	public class MeteorParticle:MonoBehaviour
	{
		private ParticleSystem _particleSystem;

		public void Start ()
		{
			_particleSystem = transform.Find ("MeteorParticleSystem").GetComponent<ParticleSystem> ();
			StartCoroutine (Play ());
		}

		IEnumerator Play ()
		{
			while (true)
			{
				// The integer range gives waits of 20 to 89 seconds.
				yield return new WaitForSeconds (20 + UnityEngine.Random.Range (0, 70)); // 20~90秒
				_particleSystem.gameObject.SetActive (true);
				yield return new WaitForSeconds (3);
				_particleSystem.gameObject.SetActive (false);
			}
		}
	}
}
