/*
 * Asset that holds hurray settings for each client type and gender: animations, client and effect
 * sound ids, and particles with offsets and durations, each group with its own delay.
 * GetHurrayForCient scans the nested lists for a matching entry.
 */
using CharacterGenerator;
using System.Collections.Generic;
using UnityEngine;

public class StateAnimationControllerDatabase : ScriptableObject {
	public List<ClientAIState> hurraySate;

	public enum HurrayClientType {
		LobbyClient,
		RelaxClient,
	}

	[System.Serializable]
	public class ClientAIState {
		public HurrayClientType clientsType;
		public List<AnimationsAIState> clients;
	}

	[System.Serializable]
	public class AnimationsAIState {
		public Sex gender;
		public float switchAIStateDelay = 0.1f;

		public float anim_delay;
		public List<Motion>anims;
		public float clientSound_delay;
		public List<int>clientSoundID;
		public float sfx_delay;
		public List<int>sfxID;
		public float particles_delay;
		public List<StateParticles> particles;		
	}

	[System.Serializable]
	public class StateParticles {
		public GameObject particle;
		public Vector3 offset;
		public int duration;
	}

	/// <summary>
	/// Returns the first entry whose client type and gender both match. If several groups share a
	/// type, later groups are searched only when earlier ones lack that gender. Returns null when
	/// nothing matches.
	/// </summary>
	public AnimationsAIState GetHurrayForCient(HurrayClientType hurrayClientType, Sex gender) {
		for (int i = 0; i < hurraySate.Count; i++) {
			if(hurraySate[i].clientsType == hurrayClientType) {
				for (int j = 0; j < hurraySate[i].clients.Count; j++) {
					if (hurraySate[i].clients[j].gender == gender) {
						return hurraySate[i].clients[j];
					}
				}
			}
		}
		return null;
	}
}
