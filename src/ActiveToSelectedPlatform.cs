using UnityEngine;

using DataPool;
using DrareVo.Common;

/// <summary>
/// 설정된 백엔드 플랫폼에 따라 오브젝트를 활성화하는 클래스.
/// </summary>
public class ActiveToSelectedPlatform : MonoBehaviour
{
	[SerializeField]
	private bool useExceptPlatform;		// 예외 플랫폼 사용여부

	[SerializeField]
	private string platform;	// 백엔드 플랫폼이 쉼표로 구분된 스트링 (ex : IOS,ANDROID,AMAZON, ,,)
	[SerializeField]
	private string exceptPlatform;	// 예외 백엔드 플랫폼이 쉼표로 구분된 스트링 (ex : IOS,ANDROID,AMAZON, ,,)

	[SerializeField]
	private GameObject targetObj;

	// Use this for initialization
	private void Start()
	{
		// Whitelist mode uses platform; blacklist mode uses exceptPlatform. The other field is
		// ignored.
		if (!this.useExceptPlatform)
		{
			// 빈 문자열이면 아무것도 하지 않음
			if (string.IsNullOrEmpty(this.platform))
				return;

			// ",," entries are dropped, but spaces are not trimmed, so " IOS" never matches.
			var plaforms = this.platform.Split(new[]
			{
				","
			}, System.StringSplitOptions.RemoveEmptyEntries);

			var isSelected = false;
			// Only the list entry is uppercased, so ClientInfo.Instance.Platform must already be
			// uppercase for a match.
			for (var i = 0; i < plaforms.Length; i++)
			{
				// 대소문자 구분이 불필요하여 ToUpper로 비교한다.
				if (plaforms[i].ToUpper() == ClientInfo.Instance.Platform)
				{
					isSelected = true;
					break;
				}
			}

			// 대상 오브젝트 활성 여부 설정
			this.targetObj.SetActive(isSelected);
		}
		else
		{
			// 빈 문자열이면 아무것도 하지 않음
			if (string.IsNullOrEmpty(this.exceptPlatform))
				return;

			var plaforms = this.exceptPlatform.Split(new[]
			{
				","
			}, System.StringSplitOptions.RemoveEmptyEntries);

			var isSelected = true;
			for (var i = 0; i < plaforms.Length; i++)
			{
				// 대소문자 구분이 불필요하여 ToUpper로 비교한다.
				if (plaforms[i].ToUpper() == ClientInfo.Instance.Platform)
				{
					isSelected = false;
					break;
				}
			}

			// 대상 오브젝트 활성 여부 설정
			this.targetObj.SetActive(isSelected);
		}
	}
}
