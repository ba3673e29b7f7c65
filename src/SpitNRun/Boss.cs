/*
 * Base for bosses that holds their energy, the HUD boss bar and a blink on hit. Awake records the
 * starting energy as the maximum and gathers the distinct materials of all child renderers.
 * StartBlink sets hitPhase to π and updates the bar. DoUpdate shows the bar on its first call and
 * then tints every gathered material while hitPhase falls to 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpitNRun {
	public class Boss : DynamicObject {
		private float hitPhase;
		private List<Material> materials;
		private int maxEnergy;
		public bool isDead = false;
		private bool energyBarToShow = true;
		public Checkpoint finishCheckpoint;
		public int energy = 10;

		public virtual void DamageCollisionEnter(Collision2D coll) {
			
		}

		public override void Awake ()
		{
			base.Awake();
			// The inspector value of energy at Awake becomes the 100% mark of the boss bar.
			maxEnergy = energy;
			
			materials = new List<Material>();
			
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in renderers) {
				
				foreach(Material mat in r.materials) {
					// Contains skips a material that several renderers share, so it is tinted only
					// once per frame.
					if(!materials.Contains(mat)) {
						materials.Add(mat);
					}
				}
			}
		}
			
		protected void StartBlink() {
			hitPhase = Mathf.PI;
			GameManager.hud.SetBossBarValue((float)energy / (float)maxEnergy);
		}
		
		public override void DoUpdate() {
			if(energyBarToShow) {
				GameManager.hud.ShowBossBar();
				GameManager.hud.SetBossBarValue((float)energy / (float)maxEnergy);
				energyBarToShow = false;
			}
			if(hitPhase > 0) {
				// At 4 per second, hitPhase falls from π to 0 in about 0.8 seconds, then clamps at
				// 0 so the blink stops.
				hitPhase -= BbTime.deltaTime() * 4;
				if(hitPhase < 0) {
					hitPhase = 0;
				}
				// The alpha is sin(hitPhase). As hitPhase falls from π to 0, the alpha rises to 1
				// at π/2 and returns to 0, so the tint fades in and out once.
				Color hitColor = new Color(1,0.5f,5,Mathf.Sin(hitPhase));
				foreach(Material mat in materials) {
					mat.SetColor("_Color", hitColor);
				}
			}
		}
	}
}
