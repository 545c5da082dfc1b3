/*
 * Moves one pooled walker along a path, spends its money in shops and reacts to influence areas.
 * An emitter calls Setup and then StartWalking. After that, MoveAlong runs each tick with a
 * timestamp and turns elapsed time into distance for AttemptTravelling, which walks segment by
 * segment through the PathController, toggles the influence areas it crosses and stops at shop
 * entry points. Shops then call Charge, ShouldLeaveShop, LeaveShop and PayDueLoan. Every money and
 * debt change goes through SetFinancialSituation, which also drives how the outline looks.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;

public class WalkerController : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _outlineRenderer;

	[SerializeField]
	private EmotionController _emotionController;

	private int _initialAmountOfMoney;
	private int _currentAmountOfMoney;

	private int _debtCapacity;
	private int _currentDebt;

	private float _speed;
	private Vector2 _coord;

	/// <summary>
	/// A value of -1 means there is no reference time yet, so MoveAlong only records the timestamp
	/// and the walker does not jump by the whole elapsed time after Setup or LeaveShop.
	/// </summary>
	private int _lastMoveAlongIntTimeStamp = -1;

	private PathController _pathController;
	private WalkerStateEnum _state;

	private MaterialPropertyBlock _materialPropertyBlock;

	private int _currentSegmentIndex;
	private float _traveledDistanceOnCurrentSegment;
	/// <summary>
	/// Shop type and level pairs already entered. AttemptEnterShop refuses any shop that matches
	/// one of them, and the Brainwash influence clears the list.
	/// </summary>
	private List<VisitedShopType> _visitedShopType = new List<VisitedShopType>();
	private int _shopUntilIntTimeStamp;

	/// <summary>
	/// Influencers whose area the walker is inside, whether open or not. AttemptTravelling uses
	/// membership in this list to tell entering from leaving.
	/// </summary>
	private List<InfluencerController> _influencers = new List<InfluencerController>();

	/// <summary>
	/// These three fields are set by SetupLoan and used by PayDueLoan. A remaining amount of 0
	/// means there is no loan, and ResetLoan returns all three fields to that state.
	/// </summary>
	private int _remainingLoanAmount;
	private int _nextLoanDueIntTimeStamp = -1;
	private int _loanPaymentAmount;

	private Animator _animator;

	private const float LOAN_TIME = 1;

	/// <summary>
	/// Under Sales, Charge multiplies prices by this and rounds up, so a price of 100 becomes 95
	/// and a price of 15 becomes Ceiling(14.25) = 15.
	/// </summary>
	private const float SALES_TO_BE_PAID_FACTOR = 0.95F;
	private const float SALES_DISMISS_TIME_FACTOR = 0.5F;
	private const float SALES_SPEED_FACTOR = 1.5F;

	private void Awake() {
		// Setup and both influence methods write to this animator, so it must be fetched here
		// before any of them run.
		_animator = GetComponent<Animator> (); //pas besoin de récupérer le component qu'une fois
	}

	/// <summary>
	/// Reinitialises a pooled walker for a new trip, overwriting every per-trip field. Order
	/// matters: _initialAmountOfMoney must be set before SetFinancialSituation scales the outline
	/// colour against it, and _pathController must be set before SetCurrentOrientation reads
	/// segment 0.
	/// </summary>
	public void Setup (int money, int debtCapacity, float speed, PathController path)
	{
		_initialAmountOfMoney = money;
		_debtCapacity = debtCapacity; //-1 pour inifini
		// SetFinancialSituation compares against the money left from the previous trip, so a
		// walker that ended broke has its broke flag cleared here when money is positive.
		SetFinancialSituation (money, 0);		
		_speed = speed;
		SetCurrentAnimationSpeed (_speed);
		_state = WalkerStateEnum.Unknown;
		_lastMoveAlongIntTimeStamp = -1;
		_pathController = path;
		SetCurrentCoord(path.GetDepartureCoord ());

		//Number of segments are the same for both arrays
		_currentSegmentIndex = 0;
		SetCurrentOrientation ();

		_traveledDistanceOnCurrentSegment = 0;
		_visitedShopType.Clear ();
		_shopUntilIntTimeStamp = 0;

		_influencers.Clear ();

		ResetLoan ();
	}

	private void ResetLoan()
	{
		_remainingLoanAmount = 0;
		_nextLoanDueIntTimeStamp = -1;
		_loanPaymentAmount = 0;
	}

	public void StartWalking ()
	{
		_state = WalkerStateEnum.Walking;
		FadeIn ();
	}

	/// <summary>
	/// Hands the walker back to WalkerPool using the index stored by SetIndexInPool; the pool then
	/// deactivates its GameObject.
	/// </summary>
	public void StopWalkingAndReset ()
	{
		_state = WalkerStateEnum.Unknown;
		_emotionController.KillAnyAnimationAndReset ();
		WalkerPool.Current.StopUsingWalker (_indexInPool);
	}



	private void FadeIn (float duration = 0.2F)
	{
		if (_outlineRenderer != null) {
			_outlineRenderer.SetAlpha (0);
			_outlineRenderer.DOFade (1, duration);
		}
	}

	/// <summary>
	/// With removeFromUse false, the walker only fades and stays in use, as when it enters a shop.
	/// With true, the fade starts and the walker is returned to the pool at once.
	/// </summary>
	private void FadeOut (bool removeFromUse = false, float duration = 0.2F)
	{
		if (!removeFromUse) {
			_emotionController.AnimateHideEmotion (duration); 
			if (_outlineRenderer != null) {
				_outlineRenderer.DOFade (0, duration);
			}

		} else {
			if (_outlineRenderer != null) {
				_outlineRenderer.DOFade (0, duration);
			}
			StopWalkingAndReset ();
		}
	}

	/// <summary>
	/// Resetting _lastMoveAlongIntTimeStamp makes the next MoveAlong only record the time, so time
	/// spent shopping is not turned into distance.
	/// </summary>
	public void LeaveShop ()
	{
		_state = WalkerStateEnum.Walking;
		_shopUntilIntTimeStamp = 0;
		_lastMoveAlongIntTimeStamp = -1;
		FadeIn ();
	}

	/// <summary>
	/// Takes the price from the wallet first and then from debt, and returns what was actually
	/// collected; debtPart is the share added to debt. Example with 20 in the wallet and a price of
	/// 50: unlimited capacity gives a wallet of 0, debt +30 and a return of 50. A capacity of 40
	/// with 20 already owed leaves room for only 20, so debt becomes 40 and the return is 20 + 20 =
	/// 40.
	/// </summary>
	public int Charge (int timeStamp, int amountOfMoney, out int debtPart, out int delayedByLoanPart, bool isLoanRecovery = false)
	{
		delayedByLoanPart = 0;
		// Loan installments skip both the Sales discount and the Credit branch, so paying an
		// installment never opens another loan.
		if (!isLoanRecovery)
		{
			var isSales = HasActiveInfluence(InfluencerTypeEnum.Sales);
			if (isSales)
			{
				amountOfMoney = (int)Math.Ceiling(amountOfMoney * SALES_TO_BE_PAID_FACTOR);
			}

			var isCredit = HasActiveInfluence (InfluencerTypeEnum.Credit);
			// Under Credit nothing is taken now: the amount becomes a loan, is reported through
			// delayedByLoanPart, and 0 is returned.
			if (isCredit) 
			{
				SetupLoan (timeStamp, amountOfMoney);
		
				delayedByLoanPart = amountOfMoney;
				debtPart = 0;
				return 0;
			}
		}

		int newAmountOfMoney = _currentAmountOfMoney - amountOfMoney;

		if (newAmountOfMoney >= 0) {
			//Debt did not move, full amount paid
			debtPart = 0;
			SetFinancialSituation (newAmountOfMoney, _currentDebt);			
			return amountOfMoney;

		} else {
			//Infinite borrowing capacity
			if (_debtCapacity == -1) {
				//Money wallet at 0, rest is on debt
				debtPart = -newAmountOfMoney;
				SetFinancialSituation (0, _currentDebt + debtPart);

				//Debt did increased to match the balance
				return amountOfMoney;

			} else {
				//There is a borrowing capability
				int remainingBorrowingCapacity = _debtCapacity - _currentDebt;

				if (remainingBorrowingCapacity + newAmountOfMoney >= 0) {
					debtPart = -newAmountOfMoney;
					SetFinancialSituation (0, _currentDebt + debtPart);

					//Debt did increased to match the balance
					return amountOfMoney;
				} else {
					// Debt is capped at _debtCapacity, and any part of the price beyond wallet
					// plus remaining capacity is not collected.
					debtPart = remainingBorrowingCapacity;
					int moneyPart = _currentAmountOfMoney;
					SetFinancialSituation (0, _debtCapacity);

					return moneyPart + debtPart;
				}
			}
		}


	}

	public bool ShouldLeaveShop(int timeStamp)
	{
		// A timestamp equal to the deadline already counts. Because LeaveShop resets the deadline
		// to 0, this is true for any non-negative timestamp outside a shop.
		return timeStamp >= _shopUntilIntTimeStamp;
	}

	public bool ShouldPayLoan(int timeStamp)
	{
		return _remainingLoanAmount > 0 && timeStamp >= _nextLoanDueIntTimeStamp;
	}

	private bool HasActiveInfluence(InfluencerTypeEnum influenceType)
	{
		// The IsOpen check happens at call time, so Charge and EnterShop see influencers that
		// opened or closed after the walker entered their area.
		return _influencers.Exists (e => e.IsOpen && e.InfluencerType == influenceType);
	}

	/// <summary>
	/// Records the shop unless Brainwash is active, fades the walker, switches to Shopping and sets
	/// the leave deadline. Example: a dismiss time of 2 under Sales becomes 1 before conversion.
	/// </summary>
	private void EnterShop (EntryPointController epController, int timeStamp)
	{
		var isBrainwash = HasActiveInfluence (InfluencerTypeEnum.Brainwash);
		if (!isBrainwash) {
			//Add shopType and ShopLevel to visited list if the mind is not empty
			_visitedShopType.Add (new VisitedShopType () { ShopType = epController.Shop.ShopType, ShopLevel = epController.Shop.ShopLevel });
		}


		FadeOut ();
		_state = WalkerStateEnum.Shopping;
		float dismiss = epController.Shop.DismissTime;

		var isSales = HasActiveInfluence (InfluencerTypeEnum.Sales);
		if (isSales) {
			dismiss = (dismiss * SALES_DISMISS_TIME_FACTOR).SetPrecisionToMultipleOf0Dot02 ();
		}

		_shopUntilIntTimeStamp = timeStamp + DateTimeHelper.FixedToIntTimeStampConverter(dismiss);
		epController.Shop.AcceptWalker (this);

		//Charge to be done in the shop
	}

	/// <summary>
	/// Sales multiplies speed by 1.5, passes it through SetPrecisionToMultipleOf0Dot02 and gives
	/// the animator the same value. Brainwash wipes the visited list, so shops already seen can be
	/// entered again.
	/// </summary>
	public void ActivateInfluence(InfluencerController influencer)
	{
		switch (influencer.InfluencerType) {
			case InfluencerTypeEnum.Sales:
				_speed = (_speed * SALES_SPEED_FACTOR).SetPrecisionToMultipleOf0Dot02();
				SetCurrentAnimationSpeed (_speed);
				break;
			case InfluencerTypeEnum.Brainwash:
				_visitedShopType.Clear ();
				break;
			case InfluencerTypeEnum.Credit:
				//Do nothing on it, as this parameter will be used in an evaluation on charge
				break;
			default:
				DebugHelper.LogError ("FATAL ERROR: Trying to Activate an Unknown Influence", null);
				break;
		}
	}

	public void DeActivateInfluence(InfluencerController influencer)
	{
		switch (influencer.InfluencerType) {
			case InfluencerTypeEnum.Sales:
				_speed = (_speed / SALES_SPEED_FACTOR).SetPrecisionToMultipleOf0Dot02();
				SetCurrentAnimationSpeed (_speed);
				break;
			case InfluencerTypeEnum.Brainwash:
				break;
			case InfluencerTypeEnum.Credit:
				//Do nothing on it, as if the desactivation occurs, it means that we can't set up a new loan anyway The ongoing one remains active
				break;
			default:
				DebugHelper.LogError ("FATAL ERROR: Trying to Activate an Unknown Influence", null);
				break;
		}
	}

	/// <summary>
	/// Activation happens only if the influencer is open at the moment of entry, but the walker is
	/// registered either way so later checks still find it.
	/// </summary>
	private void EnterInfluenceArea(InfluencerController influencer)
	{
		_influencers.Add (influencer);
		influencer.AttachWalker (this);

		if (influencer.IsOpen) {
			ActivateInfluence (influencer);
		}
	}

	private void LeaveInfluenceArea(InfluencerController influencer)
	{
		if (influencer.IsOpen) {
			DeActivateInfluence (influencer);
		}

		influencer.DetachWalker (this);
		_influencers.Remove (influencer);
	}

	/// <summary>
	/// Moves up to distanceToTravel along the path. It recurses with the leftover distance after a
	/// refused entry point or a segment end, and stops once the distance is used, a shop is entered
	/// or the path ends.
	/// </summary>
	private void AttemptTravelling (float distanceToTravel, int timeStamp)
	{
		if (distanceToTravel > 0) {
			LinkPathEntryPoint intersectedEntryPoint;
			List<LinkPathInfluencerPlaceHolder> influencerPathEvents;

			// ShallIgnoreEntryPoint is passed in as the rule for skipping entry points. The call
			// returns how far the walker can go on this segment, plus any entry point and
			// influence boundaries it meets.
			var actualTraveledDistance = _pathController.AttemptTravellingOnSegment (_currentSegmentIndex, _traveledDistanceOnCurrentSegment, distanceToTravel, ShallIgnoreEntryPoint, out intersectedEntryPoint, out influencerPathEvents);


			//Check for victim Influencer
			foreach (LinkPathInfluencerPlaceHolder linkInfluencer in influencerPathEvents) 
			{
				// Each boundary event toggles membership: an influencer already listed means the
				// walker is leaving, otherwise it is entering. SingleOrDefault throws if two
				// listed influencers share an ID, so IDs must be unique within the list.
				var influencer = _influencers.SingleOrDefault (e => e.ID == linkInfluencer.InfluencerPlaceHolderController.ID);
				if (influencer != null) {
					//Exited event detected
					LeaveInfluenceArea (influencer);
				} else {
					//Entered event detected
					EnterInfluenceArea (linkInfluencer.InfluencerPlaceHolderController.Influencer);
				}
			}




			// The walker is placed on the entry point first, so if the shop refuses it, travel
			// resumes from that spot with the remaining distance.
			if (intersectedEntryPoint != null) {
				var travelingDelta = actualTraveledDistance * _pathController.UnitVectors [_currentSegmentIndex];
				var newCoord = _coord + travelingDelta;


				SetCurrentCoord (newCoord);
				_traveledDistanceOnCurrentSegment += actualTraveledDistance;

				if (AttemptEnterShop (intersectedEntryPoint.EntryPointController.Shop)) {
					EnterShop (intersectedEntryPoint.EntryPointController, timeStamp);
				} else {
					AttemptTravelling (distanceToTravel - actualTraveledDistance, timeStamp);
				}
			} else if (actualTraveledDistance >= distanceToTravel) {
				var travelingDelta = distanceToTravel * _pathController.UnitVectors [_currentSegmentIndex];
				var newCoord = _coord + travelingDelta;

				SetCurrentCoord (newCoord);
				_traveledDistanceOnCurrentSegment += distanceToTravel;

				//Do nothing else
			} else {

				// At a segment end, travel continues on the next segment from offset 0 with what
				// is left. On the last segment, the walker fades out and goes back to the pool.
				if (_currentSegmentIndex < _pathController.SegmentLength.Length - 1) {
					//Change segment
					_currentSegmentIndex++;
					SetCurrentOrientation ();
					_traveledDistanceOnCurrentSegment = 0;
					AttemptTravelling (distanceToTravel - actualTraveledDistance, timeStamp);

				} else {
					//Hide the walker
					FadeOut (true);
				}
			}
		}
	}


	/// <summary>
	/// Charges one installment, capped at what remains, and only while walking. If nothing can be
	/// charged, the loan is dropped. Otherwise the next installment falls due LOAN_TIME later.
	/// Returns the amount taken.
	/// </summary>
	public int PayDueLoan(int timeStamp, out int debtPart)
	{
		var amount = 0;
		debtPart = 0;

		if (_state == WalkerStateEnum.Walking && ShouldPayLoan (timeStamp)) {
			
			var amountToCharge = Math.Min (_loanPaymentAmount, _remainingLoanAmount);
			// The flag skips the Sales and Credit handling in Charge, so an installment is charged
			// at face value.
			amount = Charge (timeStamp, amountToCharge, out debtPart, out var _ , true);

			if (amount <= 0) {
				//walker has no remaining money no remaining  capacity
				ResetLoan ();
			} else {

				_remainingLoanAmount -= amount;

				if (_remainingLoanAmount <= 0) {
					ResetLoan ();
				} else {
					_nextLoanDueIntTimeStamp = timeStamp + DateTimeHelper.FixedToIntTimeStampConverter (LOAN_TIME);
				}
			}

		}
		return amount;
	}

	/// <summary>
	/// Doubles the amount, adds it to any remaining loan and splits the total into twelve
	/// installments with integer division. Example: 30 with no loan gives 60 remaining and
	/// installments of 5. With under 12 remaining, the installment is 0, so PayDueLoan collects 0
	/// and drops the loan.
	/// </summary>
	private void SetupLoan(int timeStamp, int amount)
	{
		int loanAmount = amount * 2;
		_remainingLoanAmount += loanAmount;
		_loanPaymentAmount = _remainingLoanAmount / 12;
		_nextLoanDueIntTimeStamp = timeStamp + DateTimeHelper.FixedToIntTimeStampConverter(LOAN_TIME);
	}

	/// <summary>
	/// Elapsed time is divided by 1000 and multiplied by speed; for example, 500 later at speed 2
	/// gives 1 unit. The timestamp is recorded even when the walker is not walking, and a stored
	/// value of 0 or less causes no movement.
	/// </summary>
	public void MoveAlong (int timeStamp)
	{
		if (_state == WalkerStateEnum.Walking) {
			if (_lastMoveAlongIntTimeStamp > 0) {
				var distanceToTravel = ((timeStamp - _lastMoveAlongIntTimeStamp) / 1000f) * _speed;
				AttemptTravelling (distanceToTravel, timeStamp);
			}
		}

		_lastMoveAlongIntTimeStamp = timeStamp;
	}

	/// <summary>
	/// Refuses a shop whose type and level pair was already visited, showing the Visited emotion.
	/// It also refuses a shop that cannot accept the walker, showing Crowded and notifying that
	/// shop.
	/// </summary>
	private bool AttemptEnterShop (ShopController shopController)
	{
		bool isClearToApproach = false;
		//Check if visited
		if (!_visitedShopType.Exists (e => e.ShopType == shopController.ShopType && e.ShopLevel == shopController.ShopLevel)) {
			//Check if ok
			if (shopController.CanAcceptWalker) {
				isClearToApproach = true;
			} else {
				shopController.WalkerRefused_Crowded ();
				_emotionController.AnimateDisplayEmotion (EmotionController.EmotionEnum.Crowded, 1.6f);
			}
		} else {
			_emotionController.AnimateDisplayEmotion (EmotionController.EmotionEnum.Visited, 1.6f);
		}

		return isClearToApproach;
	}

	private bool ShallIgnoreEntryPoint {
		get {
			// True only when the wallet is empty, capacity is finite and debt has reached it, so
			// Charge could take nothing more. Walkers with unlimited capacity never skip entry
			// points.
			return _currentAmountOfMoney <= 0 && (_debtCapacity > -1) && (_currentDebt >= _debtCapacity);
		}

	}

	/// <summary>
	/// A positive wallet clears _IsBroke if money was 0 or less before this call, which is why the
	/// assignments come last. It also sets the red channel to the wallet's share of the starting
	/// money, so 25 of 100 gives 0.25, clamped at 1. A wallet of 0 sets _IsBroke and a sortingOrder
	/// of -1, which lasts until the next SetCurrentCoord.
	/// </summary>
	private void SetFinancialSituation (int amount, int debt)
	{
		if (amount > 0) {
			//Check how we were before increasing - if crit then light up , we need it here as loans can also increase the wallet amount
			if (_currentAmountOfMoney <= 0) {
				//if broke then light up
				if (_materialPropertyBlock == null) {
					_materialPropertyBlock = new MaterialPropertyBlock ();
				}

				_outlineRenderer?.GetPropertyBlock (_materialPropertyBlock);
				_materialPropertyBlock.SetInt ("_IsBroke", 0); 
				_outlineRenderer?.SetPropertyBlock (_materialPropertyBlock);
			}

			float amountAlpha = Mathf.InverseLerp (0, _initialAmountOfMoney, amount);

			if (_outlineRenderer != null) {
				//Update sprite alpha
				var color = _outlineRenderer.color;
				color.r = amountAlpha;
				_outlineRenderer.color = color;
			}
		} else {
			if (_materialPropertyBlock == null) {
				_materialPropertyBlock = new MaterialPropertyBlock ();
			}
			if (_outlineRenderer != null) {
				_outlineRenderer.GetPropertyBlock (_materialPropertyBlock);
				_materialPropertyBlock.SetInt ("_IsBroke", 1);
				_outlineRenderer.SetPropertyBlock (_materialPropertyBlock);

				_outlineRenderer.sortingOrder = -1;
			}
		}




		_currentAmountOfMoney = amount;
		_currentDebt = debt;
	}

	private void SetCurrentCoord (Vector2 coord)
	{
		transform.localPosition = coord;

		if (_outlineRenderer != null) {
			// Sorting order falls as the parent rises and grows with money; for example, a parent
			// y of 0.5 with 30 in the wallet gives -2000 + 30 = -1970.
			var sortingOrderOffset = (int)(-_outlineRenderer.transform.parent.position.y * 4000);
			_outlineRenderer.sortingOrder = sortingOrderOffset + _currentAmountOfMoney;
		}

		_coord = coord;
	}

	private void SetCurrentOrientation ()
	{
		if (_pathController.IsSegmentLeftToRight (_currentSegmentIndex)) {
			//LocalScale 1
			transform.localScale = new Vector3 (1, 1, 1);
		} else {
			transform.localScale = new Vector3 (-1, 1, 1);
		}
	}

	private void SetCurrentAnimationSpeed (float speed)
	{
		_animator.speed = speed;
	}

	#region IN USE

	/// <summary>
	/// Position in WalkerPool.Walkers, which StopWalkingAndReset uses to release this instance.
	/// </summary>
	private int _indexInPool;
	private bool _isInUse;

	public void SetIndexInPool (int index)
	{
		_indexInPool = index;
	}

	public bool IsInUse { get { return _isInUse; } }

	/// <summary>
	/// The GameObject's active state and the flag WalkerPool checks when looking for a free walker
	/// change together.
	/// </summary>
	public void SetInUse (bool isInUse = true)
	{
		gameObject.SetActive (isInUse);
		_isInUse = isInUse;
	}

	#endregion

}
