/*
 * Runs one pooled ghost's life in the scene, driven by Update and a string state in NowState.
 * Setting IsInvoke true parents the ghost under the GPS object and hides it fully with the
 * "_Cutoff" value; the "Bron" state lowers that value until the ghost shows, then it wanders
 * around the camera and joins ObjectPool.Instance.InGameGhost. Setting IsInvoke false removes it
 * from that list, and the "Death" state raises the cutoff until ReturnThisGhost parks it back
 * under the pool. Reactions are started by name through Invoke on PlayAnimi1 to PlayAnimi10, which
 * queue actions on the FSM and may start a looping frame-by-frame face texture that Update
 * advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostControl : MonoBehaviour {
	public Animator animator;

	bool _IsInvoke;
	/// <summary>
	/// The false branch never writes _IsInvoke, so Update keeps running while the Death state plays
	/// out; ReturnThisGhost clears the field directly at the end of that state.
	/// </summary>
	public bool IsInvoke{
		get{
			return _IsInvoke;
		}
		set{
			// Cutoff starts at 1.1, above the highest possible alpha, so nothing shows until
			// BornMethod lowers it. IsMove is set false first so Update goes to the state switch
			// instead of Move.
			if (value) {
				CutoffValue = 1.1f;
				IsMove = false;
				GetThisGhost();
				NowState = "Bron";
				animator.Play("appear");
				_IsInvoke = value;
			}else{
				// Clickability is turned off and the ghost leaves InGameGhost here, before the
				// death animation finishes. Code "21" is sent only when this removal leaves the
				// list empty.
				IsMove = false;
				NowState = "Death";
				IsCouleBeClick = false;
				IsCheckedThisMoment = false;
				ObjectPool.Instance.InGameGhost.Remove(this);
				if(ObjectPool.Instance.InGameGhost.Count == 0){
					RentalixNetWork.Instance.Send1003("21");	//21.结束时没有怪物在游戏中
				}
			}
		}
	}

	bool _IsMove;
	/// <summary>
	/// Setting true picks a fresh wander target, plays "fly" and sets cutoff 0, so the ghost is
	/// fully shown. Setting false only restarts the retarget timer.
	/// </summary>
	public bool IsMove{
		get{
			return _IsMove;
		}
		set{
			if (value) {
				NowDirection = GetNextPosition();
				animator.Play("fly");
				SetSkinAlpha(0f);
			}else{
				MoveTime = 0;
			}
			_IsMove = value;
		}
	}
	float MoveTime;
	/// <summary>
	/// Seconds of wandering before Move picks a new target; the first interval is 6, later ones are
	/// drawn in Move.
	/// </summary>
	float NextMoveTime = 6f;
	public double Longtitude;
	public double Latitude;
	public int Distance;
	public int CharmPoint;
	
	bool _IsFrontOfUser;
	/// <summary>
	/// Passes the same value to FeedGhostControl.Instance.IsInvoke each time it is set, so that
	/// object's state follows this ghost.
	/// </summary>
	public bool IsFrontOfUser{
		get{
			return _IsFrontOfUser;
		}
		set{
			if (value) {
				FeedGhostControl.Instance.IsInvoke = true;
			}else{
				FeedGhostControl.Instance.IsInvoke = false;
			}
			_IsFrontOfUser = value;
		}
	}
	bool _IsCheckedThisMoment;
	public bool IsCheckedThisMoment{
		get{
			return _IsCheckedThisMoment;
		}
		set{
			_IsCheckedThisMoment = value;
		}
	}
	/// <summary>
	/// A null assignment is ignored and the current texture stays on the main mesh.
	/// </summary>
	public Texture Texture{
		get{
			return skinnedMeshRenderer.material.mainTexture;
		}
		set{
			if(value != null){
				skinnedMeshRenderer.material.mainTexture=value;
			}
		}
	}

	public SkinnedMeshRenderer skinnedMeshRenderer;
	public SkinnedMeshRenderer PantsMeshRederer;
	Vector3 _StartPosition = Vector3.zero;
	public Vector3 StartPosition{
		get{
			return _StartPosition;
		}
		set{
			_StartPosition = value;
		}
	}


	FSM_Ghost _FSM;
	/// <summary>
	/// The setter gives the FSM this ghost's animator and a back reference before storing it, so a
	/// null value throws here.
	/// </summary>
	public FSM_Ghost FSM{
		get{
			return _FSM;
		}
		set{
			value.animator = animator;
			value.ghostControl = this;
			_FSM = value;
		}
	}

	public Shader ThisShader;
	float DeathingTime;
	/// <summary>
	/// Value written to the "_Cutoff" property of both meshes; 0 shows the ghost fully and anything
	/// above 1 hides it. BornMethod, DeathMethod and SetSkinAlpha all share it.
	/// </summary>
	float CutoffValue;

	bool _IsCouleBeClick=true;
	/// <summary>
	/// Only this class changes it; outside code can only read it.
	/// </summary>
	public bool IsCouleBeClick{
		get{return _IsCouleBeClick;}
		private set{
			_IsCouleBeClick = value;
		}
	}
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing runs while IsInvoke is false. Wandering takes priority over NowState, and the
		// texture frames advance in either case.
		if (IsInvoke) {
			if (IsMove) {
				Move();
			} else {
				// States not listed here, such as "default" and "Defaut", fall through and do
				// nothing each frame; "Playing" also does nothing by itself.
				switch(NowState){
				case "Moving":
					MoveToLocation();
					break;
				case "Playing":
					break;
				case "Death":
					DeathMethod();
					break;
				case "Bron":
					BornMethod();
					transform.LookAt(Camera.main.transform);
					break;
				default:
					break;
				}
			}
			if(NeedPlayTextureAnimi){
				TextureAnimiMethod();
			}
		}
	}

	/// <summary>
	/// Cutoff rises at 1 per second up to 0.9, then at 0.05 per second. Starting from 0 that is
	/// about 0.9 s plus 2 s before it passes 1, when the ghost is returned to the pool. It also
	/// flies forward 5 units per second the whole time.
	/// </summary>
	void DeathMethod(){
		DeathingTime+=Time.deltaTime;
		if(CutoffValue>1f){
			CutoffValue=1.1f;
			NowState="default";
			DeathingTime=0;
			ReturnThisGhost();
		}else if(CutoffValue>0.9f){
			CutoffValue+=Time.deltaTime*0.05f;
		}else{
			CutoffValue+=Time.deltaTime;
		}
		SetSkinAlpha(CutoffValue);
		transform.position += transform.forward * Time.deltaTime * 5f;
	}

	/// <summary>
	/// From 1.1 the first frame clamps cutoff to 1, then it drops 0.05 per second, so it takes
	/// about 2 s to fall below 0.9. At that point it jumps to 0 and the ghost starts wandering,
	/// becomes clickable and is added to InGameGhost.
	/// </summary>
	void BornMethod(){
		DeathingTime+=Time.deltaTime;
		if(CutoffValue<0.9f){
			CutoffValue=0f;
			NowState="default";
			DeathingTime=0;
			IsMove = true;
			IsCouleBeClick = true;
			ObjectPool.Instance.InGameGhost.Add(this);
			// Only the count above 26 is sent; for example, a list of 28 sends "2".
			if(ObjectPool.Instance.InGameGhost.Count>26){
				RentalixNetWork.Instance.Recive1008((ObjectPool.Instance.InGameGhost.Count-26).ToString());	//1008.显示添加的出现的怪兽，怪兽
			}
		}else if(CutoffValue>1f){
			CutoffValue=1f;
		}else{
			CutoffValue-=Time.deltaTime*0.05f;
		}
		SetSkinAlpha(CutoffValue);
	}

	/// <summary>
	/// Overwrites CutoffValue as well as both materials, so a call here also changes where
	/// BornMethod and DeathMethod continue from. Only material slot 0 of each renderer is set.
	/// </summary>
	public void SetSkinAlpha(float a){
		CutoffValue=a;
		skinnedMeshRenderer.materials[0].SetFloat("_Cutoff", CutoffValue);
		PantsMeshRederer.materials[0].SetFloat("_Cutoff", CutoffValue);
	}

	/// <summary>
	/// Holds a world point to steer toward, not a direction; Move turns toward this point minus the
	/// current position.
	/// </summary>
	Vector3 NowDirection = Vector3.zero;


	/// <summary>
	/// Always advances 0.5 units per second along the current facing while turning smoothly toward
	/// NowDirection. This makes the ghost curve toward its target rather than jump to it.
	/// </summary>
	void Move(){
		MoveTime+=Time.deltaTime;
		transform.position += transform.forward * Time.deltaTime * 0.5f;
		if (MoveTime > NextMoveTime) {
			NowDirection = GetNextPosition();
			MoveTime = 0f;
			// The integer overload of Random.Range excludes its upper bound, so the next interval
			// is a whole number from 6 to 12 seconds.
			NextMoveTime = Random.Range(6, 13);
			SetSkinAlpha(0f);

		}
		// Slerp by 2*deltaTime each frame closes a fixed share of the remaining angle, so turning
		// slows as the facing nears the target. At 60 fps about 3.3% of the gap closes each frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(NowDirection - transform.position), 2 * Time.deltaTime);
	}

	/// <summary>
	/// Scale zero hides the ghost while it sits under the pool. The pool receives the ghost through
	/// its GetAGhost setter.
	/// </summary>
	public void ReturnThisGhost(){
		transform.SetParent(ObjectPool.Instance.transform);
		transform.localScale=Vector3.zero;
		transform.localPosition=Vector3.zero;
		ObjectPool.Instance.GetAGhost=this;
		IsMove = false;
		CharmPoint = 0;
		// The field is written instead of the property so the setter's false branch does not run a
		// second time or send another network message.
		_IsInvoke = false;
		IsCouleBeClick = false;
	}



	public string ImageURL=string.Empty;
	public string ThisMomentID=string.Empty;
	public string ThisJson=string.Empty;
	public string UserID = string.Empty;
	/// <summary>
	/// Counterpart to ReturnThisGhost: it moves the ghost under the GPS object and restores a
	/// visible scale.
	/// </summary>
	void GetThisGhost(){
		transform.SetParent(GetGPS.Instance.transform);
		transform.localScale=Vector3.one;
	}

	/// <summary>
	/// Ghosts within 20 units of the camera keep their place; only farther ones are moved to a new
	/// random point near the camera.
	/// </summary>
	public void RandomAPosition(){
		if(Vector3.Distance(transform.position,Camera.main.transform.position)>20f){
			transform.position=GetNextPosition();
		}
	}

	public Vector3 MoveAim = Vector3.zero;

	public string NowState=string.Empty;
	/// <summary>
	/// Setting up before forward keeps the turn toward the camera from rolling the ghost.
	/// </summary>
	public void MoveToUser(){
		transform.up = Vector3.up;
		transform.forward = Camera.main.transform.position - transform.position;
	}
	
	/// <summary>
	/// Moves 2 units per second straight at MoveAim and cannot be clicked until it is within 0.2
	/// units. A faster speed with a large frame time could step past that radius.
	/// </summary>
	public void MoveToLocation(){
		IsCouleBeClick = false;
		transform.LookAt(MoveAim);
		transform.position += transform.forward*Time.deltaTime*2;
		if(Vector3.Distance(MoveAim,transform.position)<0.2f){
			// "Defaut" matches no case in Update, so after arriving the ghost stays still facing a
			// point one camera-up below the camera.
			NowState="Defaut";
			animator.Play("floatfly");
			IsFrontOfUser = true;
			transform.LookAt(Camera.main.transform.position - Camera.main.transform.up);
			IsCouleBeClick = true;
		}
	}
	
	/// <summary>
	/// Update's "Playing" case does nothing, so a reaction starts only when this method is called.
	/// </summary>
	public void Playing(){
		RandomPlayAnimi();
		transform.LookAt(Camera.main.transform.position - Camera.main.transform.up);
	}
	
	/// <summary>
	/// GoMove runs 2.02 s later, after the "flyaway" clip. Clicking stays off until then.
	/// </summary>
	public void FlyAway(){
		IsCouleBeClick = false;
		NowState="Defaut";
		animator.Play("flyaway");
		Invoke("GoMove",2.02f);
	}

	/// <summary>
	/// When the ghost is no longer in front of the user, it resumes wandering. If this moment was
	/// checked and Distance is over 200, it is also dismissed.
	/// </summary>
	void GoMove(){
		if(!IsFrontOfUser){
			// Only the field is set, so unlike the IsMove setter this keeps the old target and
			// timer and does not reset the cutoff.
			_IsMove=true;
			animator.Play("fly");
			// The up term is multiplied by zero, so the ghost moves 4.613 units backward and 1
			// unit right, then turns around.
			transform.position -= transform.forward*4.613f-transform.right*1f+transform.up*2.042f*0;
			transform.forward = -transform.forward;
			IsCouleBeClick = true;
			NeedPlayTextureAnimi = false;
		}
		if(IsCheckedThisMoment){
			if(Distance>200){
				IsInvoke=false;
				RentalixNetWork.Instance.Send1003("16");	//16.怪兽飞走了
			}
		}
	}

	/// <summary>
	/// Integer Random.Range(1,11) gives 1 to 10, matching the ten PlayAnimi methods. Invoke finds
	/// them by name, so renaming one breaks this call without a compile error.
	/// </summary>
	public void RandomPlayAnimi(){
		NeedPlayTextureAnimi = false;
		Invoke("PlayAnimi"+Random.Range(1,11),0);
	}

	/// <summary>
	/// i must be from 1 to 10 for Invoke to find a PlayAnimi method.
	/// </summary>
	public void PlayTheAnimi(int i,float time=0){
		NeedPlayTextureAnimi = false;
		Invoke("PlayAnimi"+i,time);
	}

	public void PlayTheAnimi(string AnimiName){
		animator.Play(AnimiName);
	}

	private void PlayAnimi1(){		//招手
		FSM.SetNextAction(GhostAction.hello,2.5f);
	}

	private void PlayAnimi2(){		//调皮
		FSM.SetNextAction(GhostAction.jump,1.17f, ()=>{
			SetNaughtyAnimiFace();
		});
	}

	/// <summary>
	/// SetTextureAnimi loads frames 15 to 20 (6 textures) and the adds here append 86 more: 17 to
	/// 20, 15, 16, then 17 to 20 twenty times. At about 0.04 s each, one loop of these 92 frames
	/// lasts about 3.7 s. Because the time limit is 3600 s, the loop continues until something else
	/// clears NeedPlayTextureAnimi.
	/// </summary>
	public void SetNaughtyAnimiFace(){
		SetTextureAnimi(15,20,true,60*60);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[15]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[16]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[17]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[18]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[19]);
		TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[20]);
	}
	/// <summary>
	/// These reactions pass the FSM an action, its duration in seconds and two callbacks. One
	/// callback sets a named face texture, and the other sets "Smile01".
	/// </summary>
	private void PlayAnimi3(){		//卖萌
		FSM.SetNextAction(GhostAction.cute,1.06f
		                  , ()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Shock01");
		},()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Smile01");
		});
	}
	private void PlayAnimi4(){		//生气
		FSM.SetNextAction(GhostAction.angry,1.11f
		                  , ()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Angry01");
			// Frames 21 to 25 start looping over the named face, and the first frame change
			// replaces that texture.
			SetTextureAnimi(21,25,true,60*60);
		},()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Smile01");
		});
	}
	private void PlayAnimi5(){		//数数
		FSM.SetNextAction(GhostAction.count,4.29f);

	}
	private void PlayAnimi6(){	//伤心
		FSM.SetNextAction(GhostAction.cry,3.22f
		                  ,()=>{		//开始process
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("cry01");
			SetTextureAnimi(0,9,true,60*60);
		},()=>{		//结束方法
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Smile01");
		});
	}
	private void PlayAnimi7(){		//晕
		FSM.SetNextAction(GhostAction.roll,2.27f
		                  , ()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Dizzy01");
		},()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Smile01");
		});
	}
	private void PlayAnimi8(){		//摸脸2
		FSM.SetNextAction(GhostAction.touchface2,1.24f
		                  , ()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Lovely01");
			// Five frames (10 to 14) and then 54 added ones give 59 frames, about 2.4 s per loop.
			SetTextureAnimi(10,14,true,60*60);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[11]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[13]);
			
		},()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Smile01");
		});
	}
	private void PlayAnimi9(){		//摸脸
		FSM.SetNextAction(GhostAction.touchface,1.08f
		                  ,()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Unhappy01");
		},()=>{
			skinnedMeshRenderer.material.mainTexture = ObjectPool.Instance.GetGhostTexture("Smile01");
		});
	}




	
	private void PlayAnimi10(){		//跳舞
		FSM.SetNextAction(GhostAction.wave,2.29f
		                  ,()=>{
			SetTextureAnimi(26,29,true,60*60);
			
			// This clears the range just loaded but keeps the loop flag, the 3600 s limit and the
			// running flag, so only the 19 frames below play: four each of 26 to 28 and seven of
			// 29.
			TempAnimiTexture.Clear();
			
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[26]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[26]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[26]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[26]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[27]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[27]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[27]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[27]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[28]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[28]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[28]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[28]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[29]);
		},null);
	}

	bool NeedPlayTextureAnimi;
	/// <summary>
	/// Both indices are inclusive: (0,9) loads 10 textures. The time limit counts from this call,
	/// and the default is 1 s.
	/// </summary>
	public void SetTextureAnimi(int StartIndex,int EndIndex,bool _IsLoop=true,float time=1){
		TempAnimiTexture.Clear();
		// Any index outside ObjectPool.Instance.GhostAnimiTexture throws here.
		for(var i=StartIndex;i<EndIndex+1;i++){
			TempAnimiTexture.Add(ObjectPool.Instance.GhostAnimiTexture[i]);
		}
		NowAnimiIndex = 0;
		IsLoop = _IsLoop;
		AnimiTime = time;
		NeedPlayTextureAnimi = true;
		AnimiCountTime = 0;
		AllAnimiTime = 0;
	}

	private void EndAnimi(){
		NeedPlayTextureAnimi = false;
	}


	bool IsLoop;
	int NowAnimiIndex;
	float AnimiCountTime;
	float AllAnimiTime;
	float AnimiTime = 1f;
	float FrameTime = 0.04f;
	List<Texture> TempAnimiTexture = new List<Texture>();
	/// <summary>
	/// The texture changes only after more than FrameTime has passed, so each frame shows for at
	/// least 0.04 s, or one render frame if that is longer. The whole animation stops once
	/// AllAnimiTime exceeds AnimiTime.
	/// </summary>
	void TextureAnimiMethod(){
		AnimiCountTime += Time.deltaTime;
		AllAnimiTime += Time.deltaTime;
		if (AnimiCountTime > FrameTime) {
			skinnedMeshRenderer.material.mainTexture = GetNextAnimiTexture;
			AnimiCountTime = 0;
		}
		if (AllAnimiTime > AnimiTime) {
			EndAnimi();
		}

	}

	/// <summary>
	/// The index is incremented before it is read, so after a reset the first texture shown is
	/// element 1; for a list [a,b,c] the order is b, c, a, b. The list needs at least one texture.
	/// </summary>
	Texture GetNextAnimiTexture{
		get{
			NowAnimiIndex++;
			// Without looping, the animation stops and element 0 is shown. The index stays at
			// Count until SetTextureAnimi resets it.
			if (NowAnimiIndex == 	TempAnimiTexture.Count) {
				if (IsLoop) {
					NowAnimiIndex = 0;
				}else{
					EndAnimi();
					return TempAnimiTexture[0];
				}
			}
			return TempAnimiTexture[NowAnimiIndex];
		}
	}



	/// <summary>
	/// Builds a point around the camera using its right and forward vectors with height removed, so
	/// camera pitch does not tilt the offsets. It goes 2 to 15 units to a random side, with a 5 in
	/// 10 chance of each side.
	/// </summary>
	public Vector3 GetNextPosition(){
		bool IsFlip = (Random.Range(0, 10) < 5) ? true : false;
		int temp = (IsFlip == true) ? 1 : -1;
		Vector3 a = Camera.main.transform.position
			+ temp * (Random.Range(2f, 15f) * new Vector3(Camera.main.transform.right.x,0f,Camera.main.transform.right.z).normalized);

		// Random.Range(0,10) gives 0 to 9, so 7 of the 10 values place the point ahead of the
		// camera and 3 place it behind.
		IsFlip = (Random.Range(0, 10) < 7) ? true : false;
		temp = (IsFlip == true) ? 1 : -1;
		a = a +  temp * (Random.Range(2f, 15f) * new Vector3(Camera.main.transform.forward.x,0,Camera.main.transform.forward.z).normalized);

		IsFlip = (Random.Range(0, 10) < 5) ? true : false;
		temp = (IsFlip == true) ? 1 : -1;
		// The height offset ranges from 2 units below the camera to 5 above and ignores the sign
		// chosen just before.
		a = a + Random.Range(-2f,5f) * Vector3.up;
		return a;
		
	}
}
