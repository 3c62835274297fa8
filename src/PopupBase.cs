using UnityEngine;

public class PopupBase<T> : DrareVo.Network.NmZalderenMono
	where T : DrareVo.Network.NmZalderenMono
{
	[SerializeField]
	protected GameObject loadingPrefab;

	// target을 다중으로 구성하지 않는 이상 static 변수로는 한개만 써도 되지만
	// 나중 다중 다이얼로그 생성에 대한 대비를 위한 코드
	static T instance;
	protected GameObject loadingObject;

	[SerializeField]
	protected Vector3 loadingPosition = new Vector3(0f, 0f, -10f);

	[SerializeField]
	protected bool cachedPopup = true;		// 팝업이 닫힐때 파괴하는지 말지 캐싱 기능

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					GameObject obj = new GameObject(typeof(T).FullName);
					instance = obj.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
        if (instance == null)
        {
            instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }
	
	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
		PopupTools.Register(gameObject);
	}
	
	protected virtual void OnDisable()
	{
		ShowLoading(false);

		bool stb = PopupTools.Unregister(gameObject);
	}

	public static bool IsActive
	{
		get
		{
			return instance != null;
		}
	}

	public static bool IsVisible
	{
		get
		{
			return IsActive && Instance.gameObject.activeSelf;
		}
	}

	public static void Show()
	{
		if( IsActive )
		{
			(Instance as PopupBase<T>).Visible(true);
		}
	}

	public static void Hide()
	{
		if( IsActive )
		{
			(Instance as PopupBase<T>).Visible(false);
		}
	}

	public virtual void OnClose()
	{
		if(cachedPopup)
		{
			Visible(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		if( instance == this )
		{
			instance = null;
		}
	}

	public virtual void Visible(bool show)
	{
		gameObject.SetActive(show);
	}

	public void ShowLoading(bool show)
	{
		ShowLoading(show, loadingPosition);
	}

	public void ShowLoading(bool show, Vector3 position)
	{
		if (loadingPrefab == null)
		{
			return;
		}

		if (show)
		{
			if (loadingObject == null)
			{
				loadingObject = NGUITools.AddChild(gameObject, loadingPrefab);
				if (loadingObject == null)
				{
					return;
				}

				loadingObject.transform.localPosition = position;
			}
		}
		CommonTools.SetActive(loadingObject, show);
	}

	public void OnWarning(string log)
	{
		#if UNITY_EDITOR
		Debug.LogWarning(log);
        #endif
	}
}
