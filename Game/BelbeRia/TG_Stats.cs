/*
 * Collects named stats in memory and sends them to the server in batches. statsAdd adds up values
 * and statsMax keeps the largest value per name. A coroutine loop submits both dictionaries every
 * UPDATE_RATE_SECONDS. ForceSendStats sends at once and then restarts that loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BelbeRia {
	public class TG_Stats : TG_AbstractService {
		//--------------------------
		// Variables
		//--------------------------

		private readonly int UPDATE_RATE_SECONDS = 120;
		private readonly int DEFAULT_ADD_VALUE   = 1;

		private Dictionary<string, int> statsAdd = new Dictionary<string, int>();
		private Dictionary<string, int> statsMax = new Dictionary<string, int>();

		//--------------------------
		// Functions
		//--------------------------

		void Start() {
			// Started by its string name, because Unity's StopCoroutine(string) in
			// ForceSendStatsCoroutine only stops coroutines started this way.
			StartCoroutine("MonitorSendStats");
		}

		IEnumerator MonitorSendStats() {
			while (true) {
				// The send runs to completion before the wait begins, so the first attempt happens
				// right at Start.
				yield return StartCoroutine(SendStats());
				yield return new WaitForSeconds(UPDATE_RATE_SECONDS);
			}
		}

		IEnumerator SendStats() {
			if (statsAdd.Count > 0 || statsMax.Count > 0) {
				// Copying and then clearing means stats recorded while the request is in flight go
				// into the next batch.
				Dictionary<string, int> statsAddTmp = new Dictionary<string, int>(statsAdd);
				Dictionary<string, int> statsMaxTmp = new Dictionary<string, int>(statsMax);
				statsAdd.Clear();
				statsMax.Clear();

				TG_Response r = new TG_Response();
				yield return StartCoroutine(TG_Services.SubmitStats.Execute(statsAddTmp, statsMaxTmp, r));
			}
		}

		public void AddStat(string statName) {
			AddStat(statName, DEFAULT_ADD_VALUE);
		}

		/// <summary>
		/// Example: AddStat("kills") twice, then AddStat("kills", 3), leaves kills at 5 until the
		/// next send.
		/// </summary>
		public void AddStat(string statName, int value) {
			if (statsAdd.ContainsKey(statName))
				statsAdd[statName] += value;
			else
				statsAdd.Add(statName, value);
		}

		/// <summary>
		/// Example: MaxStat with 4 and then 2 keeps 4.
		/// </summary>
		public void MaxStat(string statName, int value) {
			if (statsMax.ContainsKey(statName))
				statsMax[statName] = Mathf.Max(statsMax[statName], value);
			else
				statsMax.Add(statName, value);
		}

		public void ForceSendStats() {
			StartCoroutine(ForceSendStatsCoroutine());
		}

		public IEnumerator ForceSendStatsCoroutine() {
			StopCoroutine("MonitorSendStats");
			yield return SendStats();
			StartCoroutine("MonitorSendStats");
		}
	}
}
