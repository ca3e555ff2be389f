/*
 * One row of a pull-down list. init fills its text, parents it and places it in a column with rows
 * 60 units apart, and can mark it as the emphasized row; selecting the row passes its index to the
 * manager given to setManager. The static emphasisButton is shared by every row, so at most one
 * row keeps the forced hover look, and touching a non-emphasized row or calling offEmphasis clears
 * it.
 */
using UnityEngine;

public class InquiryPulldownLabel : MonoBehaviourEx
{
	public UILabel		label			= null;		// 表示用。

	private int			index			= 0;		// 自分のインデックス。
	private bool		isEmphasis		= false;	// 強調されてるかどうか
	private OptionInquiryManager		manager;		// マネージャー

	// 強調リスト。同じ項目が2度強調されないようにしてるだけ。
	private static UIButton		emphasisButton		= null;

	public void init( int in_index, int init_index, int in_total, Transform in_parent, string in_body, bool in_isEmphasis )
	{
		index = in_index;
		isEmphasis = in_isEmphasis;
		label.text = in_body;
		
		// NGUIのButtonの機能と、オリジナルの強調effect(TWEEN)の機能を分離。
		// NGUIの機能だけ使う
		if( in_isEmphasis )
		{
			emphasisButton = GetComponent<UIButton>();
			emphasisButton.OnHover(true);
		}
		
		
		transform.parent = in_parent;
		Vector3 tempVec3 = Vector3.zero;
		
		// Example with 3 rows and init_index 1: row 1 lands at -60 + 90 + 30 - 0 - 13 = 47 and row
		// 0 at 107. in_total/2 is integer division.
		tempVec3.y -= 60*in_index;
		tempVec3.y += 60*in_total*0.5f; 
		// 偶数か奇数か
		if( in_total%2 != 0 )
		{
			tempVec3.y += 30;
		}
		tempVec3.y -= ((in_total/2) - init_index)*60;
		tempVec3.y -= 13;
	
		transform.localPosition = tempVec3;
		transform.localScale = Vector3.one;
		transform.rotation = Quaternion.identity;
	}
	
	public void setManager( OptionInquiryManager in_manager )
	{
		manager = in_manager;
	}

	
	
	// NGUIのButtonContainerスクリプトにて、押された時の関数。
	// 選択済みラベルに変更。
	private void onSelect()
	{
		manager.onSelect(index);
	}

	// 他をタッチしたら、強調部分を解除する
	private void onLabelTouch()
	{
		if( !isEmphasis && emphasisButton != null )
		{
			emphasisButton.OnHover(false);
			emphasisButton = null;
		}
	}
	
	
	
	
	public static void offEmphasis()
	{
		if( emphasisButton != null )
		{
			emphasisButton.OnHover(false);
			emphasisButton = null;
		}
	} // offEmphasis()


}
