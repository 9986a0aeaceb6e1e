using UnityEngine;

/// <summary>
/// Edits to texture, colour, tiling and offset are queued and applied in Update only when something
/// changed.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class MaterialManager : MonoBehaviour {

	
	// unity recommends serialized fields instead of public fields
	// serialized fields are protected from public access whereas public fields
	// are not. you can see the serialized fields in the inspector, thats about it.
	[SerializeField]
	private Texture _Texture;
	

	[SerializeField]
	private float _OffsetX;
	[SerializeField]
	private float _OffsetY;
	[SerializeField]
	private float _ScaleX = 1;
	[SerializeField]
	private float _ScaleY = 1;

	[SerializeField]
	private Color _Color;
	
	private Material _Material;
	
	private bool isDirty = true;

    private Vector2 vector2 = Vector2.zero;

	/// <summary>
	/// set your texture in the unity property so we don't need to handle that here
	/// </summary>
	public Texture Texture {
		get { return _Texture; }
		set { 
			_Texture = value; 
			if (_Material != null)
				_Material.mainTexture = _Texture;
			isDirty = true;
		}
	}

	/// <summary>
	/// set your color in the unity property so we don't need to handle that here. ie use this whenever you plan to stain your models so $$ materials are not required
	/// </summary>
	public Color Color {
		get { return _Color; }
		set {
			_Color = value;
			if (_Material != null)
				_Material.color = _Color;
			isDirty = true;
		}
	}

    public float ScaleX {
        get { return _ScaleX; }
        set {
            _ScaleX = value;
            isDirty = true;
        }
    }

	public float ScaleY {
		get { return _ScaleY; }
		set {
			_ScaleY = value;
			isDirty = true;
		}
	}


	public float OffsetX {
		get { return _OffsetX; }
		set {
			_OffsetX = value;
			isDirty = true;
		}
	}

	public float OffsetY {
		get { return _OffsetY; }
		set {
			_OffsetY = value;
			isDirty = true;
		}
	}
	
	
	void Awake(){
        // materials[0] gives this renderer its own material instance, so edits do not reach other
        // objects sharing the asset.
        _Material = gameObject.GetComponent<MeshRenderer>().materials[0];
    }
	
	
	// Use this for initialization
	void Start () {
		isDirty = true;
	}
	
	// Update is called once per frame
	void Update () {

        // Applies all values at once and clears the flag, so the material is touched only on
        // frames after a change.
        if (isDirty) {
			_Material.mainTexture = _Texture;
			_Material.color = _Color;
			// this is the actual code to set tiling,
			// it cannot be done during initialization, neither can we callback a texture.
			// so just do this 20-30 times at max....
			vector2.x = _ScaleX;
			vector2.y = _ScaleY;
            _Material.SetTextureScale("_MainTex", vector2);
            _Material.SetTextureScale("_MainTex", vector2);

            vector2.x = _OffsetX;
            vector2.y = _OffsetY;
            _Material.SetTextureOffset("_MainTex", vector2);
            _Material.SetTextureOffset("_MainTex", vector2);

            isDirty = false;
		}
	}
}
