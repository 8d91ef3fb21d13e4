/*
 * Draws a red-dot sight lens by giving it a render texture from a dedicated camera and remapping
 * the lens mesh's UVs every frame so the lens shows the part of the image lying behind it on
 * screen. Start measures the lens mesh's local bounds. Update follows the main camera, finds the
 * gun camera's view rectangle at the lens depth and turns the lens corners into fractions of that
 * rectangle. LateUpdate creates the texture once.
 */
using RPGFormula;
using UnityEngine;

public class ShootingRedDot:ShootingItem
{
    [Header("RedDotSetting")]
    public float lensSize=1;
    
    public MeshRenderer lens;
    public MeshRenderer lensMast;
    
    private Camera redDotCamera;
    private Camera gunCamera;
    private Camera mainCamera;
    public ShootingPropertyValue zoom=new ShootingPropertyValue();
    private RenderTexture rt;

    private MeshFilter meshFilter;
    private Vector2[] uvs;

    private Vector3 upLeftPoint, upRightPoint,  downLeftPoint;
    void Start()
    {
        redDotCamera = ShootingPlayerController.instance.redDotCamera;
        mainCamera = ShootingPlayerController.instance.mainCamera;
        gunCamera = ShootingPlayerController.instance.gunCamera;
        meshFilter = lens.GetComponent<MeshFilter>();
        uvs = meshFilter.mesh.uv;
        // Bounds start at zero, so the box always includes the local origin; only the x and z axes
        // are measured.
        float minX = 0, minZ = 0, maxX = 0, maxZ = 0;
        for (int i = 0; i < meshFilter.mesh.vertices.Length; i++)
        {
            Vector3 myPoint = meshFilter.mesh.vertices[i];
            if (myPoint.x < minX)
            {
                minX = myPoint.x;
            }

            if (myPoint.x > maxX)
            {
                maxX = myPoint.x;
            }

            if (myPoint.z < minZ)
            {
                minZ = myPoint.z;
            }

            if (myPoint.z > maxZ)
            {
                maxZ = myPoint.z;
            }
        }

        upLeftPoint = new Vector3(minX, 0, maxZ);
        upRightPoint = new Vector3(maxX, 0, maxZ);
        downLeftPoint = new Vector3(minX, 0, minZ);
    }

    // Update is called once per frame
    void Update()
    {
        // The red-dot camera copies the main camera's position and field of view so its image
        // lines up with the player's view.
        redDotCamera.transform.position = mainCamera.transform.position;
        redDotCamera.fieldOfView = mainCamera.fieldOfView;
        var angle = Vector3.Angle(lens.transform.position - redDotCamera.transform.position,
            redDotCamera.transform.forward);
        // Depth of the lens along the view direction: distance times the cosine of the angle off
        // the forward axis, e.g. 2 units at 60° gives 1.
        var distance = Mathf.Cos((angle * Mathf.Deg2Rad)) * (lens.transform.position - gunCamera.transform.position).magnitude;
        var gunPosition = GetCorners(gunCamera,
            distance);

        // Scene-view outline of that rectangle, whose corners are 0 top left, 1 top right, 2
        // bottom left and 3 bottom right.
        Debug.DrawLine(gunPosition[0],gunPosition[1],Color.yellow);
        Debug.DrawLine(gunPosition[1],gunPosition[3],Color.yellow);
        Debug.DrawLine(gunPosition[3],gunPosition[2],Color.yellow);
        Debug.DrawLine(gunPosition[2],gunPosition[0],Color.yellow);

        var upLeft = lens.transform.TransformPoint(upLeftPoint);
        var upRight = lens.transform.TransformPoint(upRightPoint);
        var downLeft = lens.transform.TransformPoint(downLeftPoint);
        // Projecting the vector from the rectangle's bottom-left corner to the lens's bottom-left
        // corner onto the bottom edge, then dividing by the edge length, gives the lens's left
        // edge as a 0 to 1 texture coordinate.
        var leftPointDistance = Mathf.Cos((Vector3.Angle(downLeft-gunPosition[2],gunPosition[3]-gunPosition[2])*Mathf.Deg2Rad))*Vector3.Distance(downLeft,gunPosition[2]);
        var leftPoint = leftPointDistance / Vector3.Distance(gunPosition[3], gunPosition[2]);
        // The sine part is the height of that same point above the bottom edge, scaled by the
        // rectangle height into the vertical offset.
        leftPointDistance = Mathf.Sin((Vector3.Angle(downLeft-gunPosition[2],gunPosition[3]-gunPosition[2])*Mathf.Deg2Rad))*Vector3.Distance(downLeft,gunPosition[2]);
        var downPoint = leftPointDistance / Vector3.Distance(gunPosition[1], gunPosition[3]);
        
        // Lens size as a fraction of the rectangle, e.g. a lens 0.5 wide in a rectangle 2 wide
        // gives 0.25.
        var width = Vector3.Distance(upRight, upLeft) / Vector3.Distance(gunPosition[3], gunPosition[2]);
        var height = Vector3.Distance(upLeft, downLeft) / Vector3.Distance(gunPosition[1], gunPosition[3]);
        Vector2[] newUVs = new Vector2[uvs.Length];
        for (int i = 0; i < uvs.Length; i++)
        {
            // Reads the UVs copied in Start, so the remapping does not pile up from frame to
            // frame.
            Vector2 point = uvs[i];
            if (!ShootingPlayerController.instance.isAIControl)
            {
                // Example: leftPoint 0.375 and width 0.25 map u from 0–1 onto 0.375–0.625, the
                // slice of the screen that the lens covers.
                newUVs[i] = new Vector2(leftPoint + point.x * width, downPoint + point.y * height);
            }
            else
            {
                // Under AI control the slice is centered instead: width 0.25 gives u from 0.375 to
                // 0.625 wherever the lens sits.
                newUVs[i] = new Vector2( point.x * width+ 0.5f*(1-width), point.y * height+ 0.5f*(1-height));
            }
        }
        meshFilter.mesh.uv = newUVs;
    }

    private void LateUpdate()
    {
        if (rt == null)
        {
            // Created once at the first frame's screen size with 24 bits of depth; afterwards the
            // red-dot camera keeps drawing into it and the lens material shows it.
            rt = new RenderTexture(Screen.width, Screen.height, 24);
            redDotCamera.targetTexture = rt;
            redDotCamera.Render();
            RenderTexture.active = rt;
            lens.material.mainTexture = rt;
        }
    }

    private void OnDestroy()
    {
        // The render texture made in LateUpdate goes with the scope.
        if (rt != null)
        {
            Destroy(rt);
        }
    }

    Vector3[] GetCorners(Camera theCamera, float distance)
    {        
        // Get camera transform
        Transform camTransform = theCamera.transform;
 
        // Create variable to hold corner positions
        Vector3[] corners = new Vector3[4];
         
        // Get FOV and camera aspect
        float fov = theCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;
        float aspect = theCamera.aspect;
         
        // Determine up and left camera
        float up = distance * Mathf.Tan(fov);
        // Half extents of the view at the given distance: a 60° field of view at distance 10 gives
        // up ≈ 5.77, and an aspect of 16/9 makes left ≈ 10.26.
        float left = up * aspect;
    
        // Get top left corner position
        corners[0] = camTransform.position - (camTransform.right * left);
        corners[0] += camTransform.up * up;
        corners[0] += camTransform.forward * distance;
    
        // Get top right corner position
        corners[1] = camTransform.position + (camTransform.right * left);
        corners[1] += camTransform.up * up;
        corners[1] += camTransform.forward * distance;
    
        // Get bottom left corner position
        corners[2] = camTransform.position - (camTransform.right * left);
        corners[2] -= camTransform.up * up;
        corners[2] += camTransform.forward * distance;
    
        // Get bottom right corner position
        corners[3] = camTransform.position + (camTransform.right * left);
        corners[3] -= camTransform.up * up;
        corners[3] += camTransform.forward * distance;
    
        return corners;
    }
    void OnTransformChildrenChanged()
    {
        Cyvotor_Tools.SetLayer(gameObject, 8);
    }
}
