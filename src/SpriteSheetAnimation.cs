using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SpriteSheetAnimation : MonoBehaviour {
	
	//make sure UVs are correct before playing!!!
	//U+ to the right, V+ up
	
	
	private MeshFilter mesh;
	private Vector2[] uvs;
	private Vector2[] orgUvs;
	
	public int SheetWidth = 8;
	public int SheetHeight = 8;
	public int NumFrames = 64;
	public int FrameSkip = 1; //how many frames to skip before updating frame?
	public bool Loop;
	
	public bool Play = true;
	
	public int CurrentFrame;
	
	private int lastFrame = -1;
	
	private int GameTick;
	
	// Use this for initialization
	void Start () {
		mesh = GetComponent<MeshFilter>(); 
		
		uvs = mesh.mesh.uv;
		
		for(int i=0; i<uvs.Length; i++){
			uvs[i].x /= SheetWidth;
			uvs[i].y /= SheetHeight;
		}
		
		orgUvs = new Vector2[uvs.Length];
		uvs.CopyTo(orgUvs,0);
		
		mesh.mesh.uv = uvs;
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Play)
			if((GameTick++ % FrameSkip == 0))
				CurrentFrame++;
		
		if(CurrentFrame != lastFrame){
			
			if(!Loop && CurrentFrame == NumFrames){
				enabled = false;
				return;
			}
			
			CurrentFrame = CurrentFrame % NumFrames;
			
			float offsetU = (float)(CurrentFrame % SheetWidth)/SheetWidth;
			float offsetV = 1f - (float)(CurrentFrame / SheetWidth)/SheetHeight;
			offsetV -= 1f/SheetHeight;
			
			for(int i=0; i<uvs.Length;i++){
				uvs[i].x = orgUvs[i].x + offsetU;
				uvs[i].y = orgUvs[i].y + offsetV;
			}
			mesh.mesh.uv = uvs;
			lastFrame = CurrentFrame;
		}
	}
}
