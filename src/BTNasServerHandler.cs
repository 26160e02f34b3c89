using UnityEngine;

/// <summary>
/// Receives NAS offerwall callbacks; any positive point balance is spent at once on the item with
/// basket id "651".
/// </summary>
public class BTNasServerHandler : Nas.EventHandler {

    public override void OnNASWallClose() {
        // 광고 닫음.
    }

	public override void OnUserPointSuccess(int point, string unit) {
		Debug.Log("OnUserPointSuccess > 적립금 조회가 완료. 남은 적립금 : " + point + " " + unit);

		// Zero or negative balance skips the purchase, so nothing is bought on an empty balance.
		if(point > 0) {
			/** !!
			 * BASKET ID : 적립금을 사용해서 DIAMOND 아이템을 구입합니다.
			 * 실제 서비스를 적용하시는 경우 
			 * NAS 사이트에서 DIAMOND 아이템을 생성 후,
			 * 해당 아이템의 식별자를 사용해야 합니다.
			 */
			Nas.Plugin.Instance.purchaseItem("651", point);
		}
	}

	public override void OnUserPointError(int code) {
	}

	/// <summary>
	/// Diamonds granted equal purchaseCount, not the remaining point value passed in.
	/// </summary>
	public override void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit) {
		Debug.Log("OnPurchaseItemSuccess > 아이템 구매 완료. 남은 적립금 : " + point + " " + unit + " / itemId > " + itemId + " / purchaseCount > " + purchaseCount);
		
		// 아이템 획득 처리
		BTLocalUser.Instance.AddToken(TOKEN.DIAMOND, new BTDouble(purchaseCount));
	}

	public override void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount) {
		// 사용자가 보유중인 적립금이 부족하여 아이템을 구매하지 못한 경우.
	}

	public override void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode) {
	}
}
