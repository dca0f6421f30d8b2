/*
 * Caches Animator.StringToHash results as static readonly ints, computed once when the class is
 * first used. Callers can then pass or compare these ints instead of hashing the strings again.
 */
using UnityEngine;

public class AnimHash
{
	/// <summary>
	/// Hashes with the "Base Layer." prefix are full-path hashes. They match
	/// AnimatorStateInfo.fullPathHash, not shortNameHash, so a layer rename changes the hash.
	/// </summary>
	public static readonly int Walk = Animator.StringToHash("Base Layer.Walk_Diagonal");
	public static readonly int Stand_Unmoving = Animator.StringToHash("Base Layer.STAND_UNMOVING");
	public static readonly int Stand_Idle = Animator.StringToHash("Base Layer.CLIENT_WAITING_MAIN");
	public static readonly int Stand_Idle_Waiting = Animator.StringToHash("Base Layer.CLIENT_WAITING_IDLE");
	public static readonly int Stand_Idle_Phone = Animator.StringToHash("Base Layer.CLIENT_WAITING_PHONE");
	public static readonly int Stand_Talk = Animator.StringToHash("Base Layer.STAND_TALK");
	public static readonly int Bed_Idle = Animator.StringToHash("Base Layer.BED_IDLE");
	public static readonly int Bed_Idle_02 = Animator.StringToHash("Base Layer.BED_IDLE_02");
	public static readonly int Bed_Idle_03 = Animator.StringToHash("Base Layer.BED_IDLE_03");
	public static readonly int HurrayAnim = Animator.StringToHash("Base Layer.HURRAY");
	public static readonly int FemaleGiftAnim = Animator.StringToHash("Base Layer.Client_Gift_Anim_Begin_F");
	public static readonly int MaleGiftAnim = Animator.StringToHash("Base Layer.Client_Gift_Begin_M");
	/// <summary>
	/// These hashes have no layer prefix. They only match a short state name or a parameter name
	/// spelled exactly the same, never a full path hash.
	/// </summary>
	public static readonly int TutorialRefreshFullscreen = Animator.StringToHash("Refresh");
	public static readonly int FullscreenCharacterVisible = Animator.StringToHash("FullscreenCharacterVisible");
	public static readonly int TutorialIsVisible = Animator.StringToHash("IsVisible");
    public static readonly int TutorialFirstClientMale = Animator.StringToHash("Client_Waiting_Idle_M_Tutorial");
    public static readonly int TutorialFirstClientFemale = Animator.StringToHash("Client_Waiting_Idle_F_Tutorial");
    public static readonly int BillboardActive = Animator.StringToHash("Billboard_Glow");
    public static readonly int BillboardInactive = Animator.StringToHash("Billboard_Idle");

}
