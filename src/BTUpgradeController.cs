/*
 * Tracks timed upgrades keyed by an int id. Init must run first: it creates the map, the
 * completion queue and two pools, and Update does nothing until it has. Every _interval seconds
 * CheckUpgrade refreshes each running UpgradeElem and raises _onRefreshedUpgrade for unfinished
 * ones, while finished ones are paused and queued as a CompleteElem. CleanCompleteQueue then
 * restarts elements marked for auto restart, or returns them to the pool and drops them, raising
 * _onCompletedUpgrade either way. End times are Unix timestamps from Formula.GetUnixTimeStampUTC.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTUpgradeController : MonoBehaviour {
	/// <summary>
	/// Number of elements added to a pool each time it is found empty.
	/// </summary>
	const int NUM_BASE_UPGRADE_ELELMENT = 3;
	bool _isInited = false;

	/// <summary>
	/// A concrete serializable subclass is needed so that UnityEvent&lt;int&gt; fields appear in
	/// the Inspector.
	/// </summary>
	[System.Serializable] public class myIntEvent : UnityEngine.Events.UnityEvent<int> {

	}

	[SerializeField]
	public myIntEvent _onStartedUpgrade;
	public myIntEvent _onRefreshedUpgrade;
	public myIntEvent _onCompletedUpgrade;

	float _elapsed = 0.0f;
	float _interval = 0.04f;

	Dictionary<int, UpgradeElem> _map;
	/// <summary>
	/// Holds one entry per finished id until CleanCompleteQueue processes it. _tmpQueueForRemove
	/// collects the entries to drop afterwards, since removing from the list while iterating it
	/// would throw.
	/// </summary>
	List<CompleteElem> _completeQueue;
	List<CompleteElem> _tmpQueueForRemove;

	BTPool<UpgradeElem> _upgradeElPool;
	BTPool<CompleteElem> _completeElPool;

	public void Init(float interval = 0.03f ) {
		_isInited = true;
		_map = new Dictionary<int,UpgradeElem> ();
		_completeQueue = new List<CompleteElem> ();
		_tmpQueueForRemove = new List<CompleteElem> ();

		_upgradeElPool = new BTPool<UpgradeElem> ();
		FillUpgradeElementPool ();

		_completeElPool = new BTPool<CompleteElem> ();
		FillCompleteElementPool ();

		_elapsed = 0.0f;
		// Overrides the field's 0.04 default; the parameter defaults to 0.03 seconds.
		_interval = interval;
	}

	void Update(){
		if (!_isInited) {
			return;
		}

		_elapsed += Time.deltaTime;

		bool isNeedToCheckUpgrade = false;
		if (_elapsed >= _interval) {
			isNeedToCheckUpgrade = true;
			// Reset to zero instead of having the interval subtracted, so leftover time is
			// dropped: with a 0.03 interval and 0.02 second frames, checks happen every second
			// frame, every 0.04 seconds.
			_elapsed = 0.0f;
		}

		if (isNeedToCheckUpgrade) {
			CheckUpgrade ();
		}
	}

	void CheckUpgrade(){
		// Finished elements are only queued here. They leave _map in CleanCompleteQueue after the
		// loop, because removing dictionary entries during this foreach would throw.
		foreach( KeyValuePair<int, UpgradeElem> pair in _map) {
			UpgradeElem elem = pair.Value;
			if( elem.IsPause() ){
				continue;
			}

			elem.Refresh();

			if(elem.IsEnd()){
				elem.Pause();
				PushBackCompleteQueue( elem );

			}else{
				if( _onRefreshedUpgrade != null ){
					_onRefreshedUpgrade.Invoke( elem.GetID() );
				}
			}
		}

		CleanCompleteQueue();
	}

	public void StartUpgradeWithRemainTime(int id, double remainTime, bool isAutoStart=false, bool isLog=false){
		double endTime;
		// A zero or negative remaining time ends the upgrade now; a remaining time of 60 gives the
		// current timestamp plus 60.
		if (remainTime <= 0) {
			endTime = Formula.GetUnixTimeStampUTC ();
		} else {
			endTime = remainTime + Formula.GetUnixTimeStampUTC ();
		}
		StartUpgrade( id, endTime, isAutoStart );
	}
	public void StartUpgrade(int id, double endTime, bool isAutoStart=false, bool isLog=false){

		// End times in the past are moved to the current timestamp, so an end time never lies
		// before the call.
		if(endTime < Formula.GetUnixTimeStampUTC()){
			endTime = Formula.GetUnixTimeStampUTC();
		}

		UpgradeElem el = GetUpgradeElem(id);
		// A new id takes a pooled element, refilling the pool with three more if it is empty. An
		// id already tracked keeps its current timing and can only have auto restart switched on.
		if (el == null) {
			el = _upgradeElPool.ReuseItem ();
			if (el == null) {
				FillUpgradeElementPool ();
				el = _upgradeElPool.ReuseItem();
			}
			el.SetElem (id, endTime, isAutoStart);
			el.Start (endTime);

			_map [id] = el;

			if( _onStartedUpgrade != null ){
				_onStartedUpgrade.Invoke( id );
			}
			
		} else {
			if( isAutoStart ){
				el.SetAutoRestart(true);
			}
		}



	}

	public void SetEndTimeForce(int id, double endTime){
		UpgradeElem el = GetUpgradeElem(id);
		if (el != null) {
			el.SetEndTimeForce(endTime);
		}
	}

	public void RestartUpgrade(int id){
		UpgradeElem el = GetUpgradeElem(id);
		el.Restart();
	}

	/// <summary>
	/// Completion runs at once, raising _onCompletedUpgrade before returning instead of waiting for
	/// the next Update check.
	/// </summary>
	public void ForceComplete(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el != null ) {
			el.Pause();
			PushBackCompleteQueue(el);
		}

		CleanCompleteQueue ();
	}

	/// <summary>
	/// Unlike ForceComplete, this raises no event; the element and any queued completion for the id
	/// go back to their pools.
	/// </summary>
	public void ForceClear(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el != null) {
			el.Pause ();
			_upgradeElPool.TrashItem(el);
			_map.Remove(id);
		}

		foreach( CompleteElem cel in _completeQueue ){
			if(cel.GetID() == id ){
				_completeElPool.TrashItem(cel);
				_completeQueue.Remove(cel);
				// The break is required, because removing from _completeQueue inside its own
				// foreach would throw on the next step.
				break;
			}
		}
	}

	public void ForceClearAll(){
		foreach( KeyValuePair<int, UpgradeElem> pair in _map) {
			UpgradeElem el = pair.Value;
			el.Pause ();
			_upgradeElPool.TrashItem(el);
		}

		_map.Clear ();

		foreach (CompleteElem cel in _completeQueue) {
			_completeElPool.TrashItem(cel);
		}
		_completeQueue.Clear ();
		_tmpQueueForRemove.Clear ();
	}

	public void PauseUpgrade(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el == null) {
			return;
		}

		el.Pause ();
	}

	public void ResumeUpgrade(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el == null) {
			return;
		}

		el.Resume ();
	}
	public bool IsExist(int id){
		UpgradeElem el = GetUpgradeElem(id);
		// True while the id is running, paused, or finished but not yet processed.
		return (el != null || FindFromCompleteQueue (id));
	}

	public bool IsUpgrading(int id){
		UpgradeElem el = GetUpgradeElem(id);
		return (el != null && !el.IsPause ());
	}


	public bool IsEndedUpgrade(int id){
		if (FindFromCompleteQueue (id)) {
			return true;
		}
		UpgradeElem el = GetUpgradeElem(id);
		if (el == null) {
			return false;
		}

		return el.IsEnd ();
	}

	public double GetRemainTime(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el != null){
			return el.GetRemainTime();
		}

		if (FindFromCompleteQueue (id)) {
			return 0;
		}

		return 0.0f;
	}

	/// <summary>
	/// Ids that are not tracked report the current timestamp as their end time.
	/// </summary>
	public double GetEndTime(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el != null){
			return el.GetEndTime();
		}

		if (FindFromCompleteQueue (id)) {
			return Formula.GetUnixTimeStampUTC();
		}

		return Formula.GetUnixTimeStampUTC();
	}

	/// <summary>
	/// GetRemainTime divided by GetDuration, the fraction still remaining rather than the fraction
	/// elapsed: 30 left of 120 gives 0.25. Unknown ids and zero durations give 0.
	/// </summary>
	public float GetPercentTime(int id){
		UpgradeElem el = GetUpgradeElem(id);
		if (el == null) {
			return 0.0f;
		}

		double rt = el.GetRemainTime ();
		double d = el.GetDuration ();
		if (d == 0) {
			return 0.0f;
		}

		return (float)(rt/d);
	}

	// Private
	UpgradeElem GetUpgradeElem(int id){
		UpgradeElem el = null;
		if (_map.ContainsKey (id)) {
			el = _map[id];
		}
		return el;
	}

	/// <summary>
	/// Called from CleanCompleteQueue while it iterates _completeQueue, so the matching entry is
	/// recycled now but removed later through _tmpQueueForRemove. The auto restart flag is read
	/// from that queued entry, which copied it when the element finished.
	/// </summary>
	void CompleteUpgrade(int id){
		UpgradeElem el = GetUpgradeElem (id);

		if (el != null) {

			bool isAutoStart = false;

			foreach (CompleteElem cel in _completeQueue) {
				if ( id == cel.GetID()){
					isAutoStart = cel.IsAutoRestart();
					_completeElPool.TrashItem(cel);
					_tmpQueueForRemove.Add(cel);
					break;
				}
			}

			if(isAutoStart){
				el.Restart();
			}else{
				_upgradeElPool.TrashItem( el );
				_map.Remove(id);
			}


			// Raised in both cases, after the element has restarted or left _map.
			if( _onCompletedUpgrade != null ){
				_onCompletedUpgrade.Invoke(id);
			}
		}
	}

	void PushBackCompleteQueue(UpgradeElem el){
		// Keeps at most one queued completion per id.
		if (!FindFromCompleteQueue (el.GetID ())) {
			CompleteElem elem = _completeElPool.ReuseItem ();
			if (elem == null) {
				FillCompleteElementPool();
				elem = _completeElPool.ReuseItem ();
			}

			elem.SetID (el.GetID());
			elem.SetAutoRestart(el.IsAutoRestart());
			_completeQueue.Add( elem );
		}
	}

	bool FindFromCompleteQueue(int id){
		foreach (CompleteElem cel in _completeQueue) {
			if (id == cel.GetID ()){
				return true;
			}
		}
		return false;
	}

	void FillUpgradeElementPool(){
		for (int i = 0; i < NUM_BASE_UPGRADE_ELELMENT; ++i ){
			// The loop index is only an initial id; SetElem and SetID give reused elements their
			// real id.
			_upgradeElPool.AddItemsToPool( new UpgradeElem(i, 0.0f) );
		}
	}

	void FillCompleteElementPool(){
		for (int i = 0; i < NUM_BASE_UPGRADE_ELELMENT; ++i ){
			_completeElPool.AddItemsToPool( new CompleteElem(i) );
		}
	}

	void CleanCompleteQueue(){
		// Cleared first so that entries from the previous pass are not removed again.
		_tmpQueueForRemove.Clear ();
		foreach (CompleteElem cel in _completeQueue) {
			CompleteUpgrade(cel.GetID());
		}

		foreach( CompleteElem elem in _tmpQueueForRemove ){
			_completeQueue.Remove(elem);
		}
	}
}
