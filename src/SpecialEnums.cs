/*
 * Defines the program's enumerations for antialiasing, axes, camera and instance change bits,
 * creation positions, display elements, drag-drop and orbit modes, metadata fields, model opening
 * status, performance indicators, projection, selection and shading styles, signals, statistics
 * and tools. Apart from ChangeFlags, every member takes its implicit value, counting from zero in
 * declaration order, so reordering members changes stored or cast numbers. DisplayElements,
 * Projection and Signal are public; the rest are internal.
 */
namespace JallaLin
{
    internal enum AntialiasingFilter
    {
        Box,
        Gaussian,
        RaisedCosine
    }

    internal enum AntialiasingMethod
    {
        x4,
        Adaptive
    }

    internal enum AntialiasingMode
    {
        Auto,
        Off,
        On,
        AA8xSamples
    }

    internal enum AxesStyle
    {
        None,
        Reference
    }

    internal enum Axis
    {
        X,
        Y,
        Z
    }

    /// <summary>
    /// Each value is a distinct power of two from 1 to 128, so several changes fit in one integer:
    /// Camera_Position | Instance_Size gives 8 + 128 = 136, and 136 &amp; 8 is nonzero, which
    /// recovers the camera part.
    /// </summary>
    internal enum ChangeFlags
    {
        Camera_FieldOfView = 1,
        Camera_FrontClipDistance = 2,
        Camera_Orientation = 4,
        Camera_Position = 8,
        Camera_Scale = 16,
        Instance_Orientation = 32,
        Instance_Position = 64,
        Instance_Size = 128
    }

    /// <summary>
    /// The nineteen members number 0 to 18, with All last at 18; inserting a member before All
    /// shifts every later value.
    /// </summary>
    internal enum Creation
    {
        Top,
        Bottom,
        Left,
        Right,
        Front,
        Back,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom,
        FrontTop,
        FrontLeft,
        FrontRight,
        FrontBottom,
        BackTop,
        BackLeft,
        BackRight,
        BackBottom,
        All
    }

    public enum DisplayElements
    {
        axes,
        selection,
        lights,
        parenthook,
        childhook,
        hotspot,
        hotsegment
    }

    internal enum DragDropMode
    {
        Auto,
        Hooks,
        Versatile
    }

    internal enum MetadataType
    {
        Creator,
        Date,
        Description,
        Publisher,
        Rights,
        Title
    }

    /// <summary>
    /// OK is 0, so a default-initialized OpenModelStatus reads as OK.
    /// </summary>
    internal enum OpenModelStatus
    {
        OK,
        UnknownError,
        WrongPassword
    }

    internal enum OrbitMode
    {
        ObjectCenter,
        Pick,
        Position
    }

    internal enum PerformanceIndicator
    {
        AverageRenderingDelay,
        AverageRefreshDelay
    }

    public enum Projection
    {
        Spherical,
        UV,
        WrapX,
        WrapY,
        WrapZ,
        X,
        Y,
        Z
    }

    internal enum SelectionStyle
    {
        None,
        Highlight,
        Filled
    }

    internal enum ShadingMode
    {
        Flat,
        Realistic,
        Textured,
        Wireframe
    }

    /// <summary>
    /// Values run from AnimationFinished as 0 to ToolClickFinished as 11, so any stored or cast
    /// integer depends on this order.
    /// </summary>
    public enum Signal
    {
        AnimationFinished,
        KeyDown,
        KeyUp,
        ModelOpened,
        Pick,
        Ready,
        Refresh,
        WarmUp,
        ToolActionStarting,
        ToolActionFinished,
        ToolClickStarting,
        ToolClickFinished
    }

    internal enum StatsType
    {
        DirectionalLightCount,
        PointLightCount,
        PolygonCount,
        QuadCount,
        TriangleCount,
        VertexCount
    }

    /// <summary>
    /// The forty members run from None as 0 to ExperienceStory as 39; a default-initialized Tools
    /// value is None.
    /// </summary>
    internal enum Tools
    {
        None,
        CameraMove,
        CameraNaturalMove,
        CameraPan,
        CameraSmartPerspective,
        CameraFrontalMove,
        CameraWalk,
        CameraFreeWalk,
        CameraFly,
        CameraPlaneMove,
        CameraHorizontalMove,
        CameraVerticalMove,
        CameraOrbit,
        CameraOrbitCenter,
        CameraLeftRight,
        CameraUpDown,
        CameraLookAt,
        CameraRoll,
        CameraZoom,
        CameraMagnify,
        CameraClip,
        PickObject,
        Measure,
        InstanceHorizontalPlaneMove,
        InstanceFrontalPlaneMove,
        InstanceDepthMove,
        InstanceHorizontalMove,
        InstanceVerticalMove,
        InstanceMoveSingleAxis,
        InstanceDragDrop,
        InstanceHorizontalRotate,
        InstanceVerticalRotate,
        InstanceRotate,
        InstanceRotateSingleAxis,
        InstanceSizing,
        InstanceAimAt,
        ParentHookCreate,
        WorkLightSaturation,
        WorkLightOrbit,
        ExperienceStory
    }
}
