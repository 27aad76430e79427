using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using JallaLin.UI;

namespace JallaLin
{
/// <summary>
/// Represents a material.
/// </summary>
/// <seealso cref="Model.Materials"/>
/// <seealso cref="PriberixX3D.Shapes.Appearance.Material2"/>
internal class Material : ModelElement, IDrop
{

/// <summary>
/// Gets or sets the ambient intensity coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Ambient
{
  // Returns the cached value from the last set or Poll; it does not query the engine.
  get
  {
    return ambient;
  }
  // Writes to the engine first, then reads the value back, so the cache holds what the engine
  // actually kept (for example after it clamps the value), not what the caller passed.
  set
  {
    model.Call(ClassName, Index, "Ambient", value);
    ambient = model.CallReal(ClassName, Index, "Ambient");
  }
}

/// <summary>
/// Gets or sets the ambient color.
/// </summary>
/// <seealso cref="Color"/>
public Color AmbientColor
{
  // The field holds an index into model.Colors, not a colour, so the colour is looked up on each
  // get.
  get
  {
    return model.Colors[ambientColor];
  }
  // The engine resolves the colour to an index; only that index is cached, and the getter looks it
  // up again in model.Colors.
  set
  {
    model.Call(ClassName, Index, "AmbientColor", value);
    ambientColor = model.CallIndex(ClassName, Index, "AmbientColor");
  }
}

/// <summary>
/// Gets or sets the anisotropy coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
/// <seealso cref="Anisotropy"/>
public double Anisotropy
{
  get
  {
    return anisotropy;
  }
  set
  {
    model.Call(ClassName, Index, "Anisotropy", value);
    anisotropy = model.CallReal(ClassName, Index, "Anisotropy");
  }
}

/// <summary>
/// Gets or sets the angle to rotate the anisotropy orientation map.
/// </summary>
/// <remarks>
/// This value is in the interval [-180;180].
/// </remarks>
/// <seealso cref="AnisotropyOrientationMap"/>
/// <seealso cref="Anisotropy"/>
public double AnisotropyOrientation
{
  get
  {
    return anisotropyOrientation;
  }
  set
  {
    model.Call(ClassName, Index, "AnisotropyOrientation", value);
    anisotropyOrientation = model.CallReal(ClassName, Index,
      "AnisotropyOrientation");
  }
}

/// <summary>
/// Gets or sets the bitmap controlling the orientation of the anisotropic effect.
/// </summary>
/// <seealso cref="Picture"/>
/// <seealso cref="AnisotropyOrientation"/>
/// <seealso cref="Anisotropy"/>
public Picture AnisotropyOrientationMap
{
  // The field is an index into model.Pictures; the picture is looked up on every get.
  get
  {
    return model.Pictures[anisotropyOrientationMap];
  }
  // As with the other setters, the engine's read-back index replaces the cache, so an unknown
  // picture ends up as whatever index the engine reports.
  set
  {
    model.Call(ClassName, Index, "AnisotropyOrientationMap", value);
    anisotropyOrientationMap = model.CallIndex(ClassName, Index,
      "AnisotropyOrientationMap");
  }
}


/// <summary>
/// Gets or sets the scale to apply along each orientation direction for the anisotropic effects. 
/// </summary>
/// <seealso cref="Anisotropy"/>
/// <seealso cref="AnisotropyOrientation"/>
public Vect2 AnisotropyOrientationScales
{
  get
  {
    return anisotropyOrientationScales;
  }
  set
  {
    model.Call(ClassName, Index, "AnisotropyOrientationScales", value);
    anisotropyOrientationScales = model.CallVect2(ClassName, Index,
      "AnisotropyOrientationScales");
  }

}

/// <summary>
/// Gets or sets the inclination applied to the oriented elements of the bump map. 
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Bumpiness
{
  get
  {
    return bumpiness;
  }
  set
  {
    model.Call(ClassName, Index, "Bumpiness", value);
    bumpiness = model.CallReal(ClassName, Index, "Bumpiness");
  }
}

/// <summary>
/// Gets or sets the bitmap used as a bump map.
/// </summary>
/// <seealso cref="Texture"/>
public Picture BumpMap
{
  get
  {
    return model.Pictures[bumpMap];
  }
  set
  {
    model.Call(ClassName, Index, "BumpMap", value);
    bumpMap = model.CallIndex(ClassName, Index, "BumpMap");
  }
}

/// <summary>
/// Gets or sets the projection used for the bump map.
/// </summary>
/// <seealso cref="BumpMap"/>
/// <seealso cref="Projection"/>
public Projection BumpMapProjection
{       
  get
  {
    return bumpMapProjection;
  }
  set
  {
    model.Call(ClassName, Index, "BumpMapProjection", value);
    // Enum properties are read back with CallEnum so the cache matches the engine's stored choice.
    bumpMapProjection = model.CallEnum<Projection>(ClassName, Index, 
      "BumpMapProjection");
  }
}

/// <summary>
/// Gets or sets the scale applied to the bump map. 
/// </summary>
/// <seealso cref="BumpMap"/>
public Vect2 BumpScales
{
  get
  {
    return bumpScales;
  }
  set
  {
    model.Call(ClassName, Index, "BumpScales", value);
    bumpScales = model.CallVect2(ClassName, Index, "BumpScales");
  }
}

/// <summary>
/// Gets or sets the color map. 
/// </summary>
/// <seealso cref="ColorMap"/>
public ColorMap ColorMap
{
  get
  {
    // The field is an index into model.ColorMaps.
    return model.ColorMaps[colorMap];
  }
  set
  {
    model.Call(ClassName, Index, "ColorMap", value);
    colorMap = model.CallIndex(ClassName, Index, "ColorMap");
  }
}

/// <summary>
/// Gets or sets the diffuse intensity coefficient.
/// </summary>
/// <seealso cref="DiffuseColor"/>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Diffuse
{
  get
  {
    return diffuse;
  }
  set
  {
    model.Call(ClassName, Index, "Diffuse", value);
    diffuse = model.CallReal(ClassName, Index, "Diffuse");
  }
}

/// <summary>
/// Gets or sets the diffuse color.
/// </summary>
/// <seealso cref="Diffuse"/>
/// <seealso cref="Color"/>
public Color DiffuseColor
{
  get
  {
    return model.Colors[diffuseColor];
  }
  set
  {
    model.Call(ClassName, Index, "DiffuseColor", value);
    diffuseColor = model.CallIndex(ClassName, Index, "DiffuseColor");
  }
}

/// <summary>
/// Gets or sets the edges opacity coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double EdgesOpacity
{
  get
  {
    return edgesOpacity;
  }
  set
  {
    model.Call(ClassName, Index, "EdgesOpacity", value);
    edgesOpacity = model.CallReal(ClassName, Index, "EdgesOpacity");
  }
}

/// <summary>
/// Gets or sets the emissive intensity coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Emissive
{
  get
  {
    return emissive;
  }
  set
  {
    model.Call(ClassName, Index, "Emissive", value);
    emissive = model.CallReal(ClassName, Index, "Emissive");
  }
}

/// <summary>
/// Gets or sets the bias between photometric and colorimetric rendering of mesh.
/// </summary>
/// <remarks>
/// At 0, the colors of the mesh (if any) are ignored. At 1, the photometric settings
/// are ignored by the renderer.
/// </remarks>
/// <seealso cref="Ambient"/>
public double FaceColorBias
{
  get
  {
    return faceColorBias;
  }
  set
  {
    model.Call(ClassName, Index, "FaceColorBias", value);
    faceColorBias = model.CallReal(ClassName, Index, "FaceColorBias");
  }
}

/// <summary>
/// Gets or sets the reflection intensity coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Reflection
{
  get
  {
    return reflection;
  }
  set
  {
    model.Call(ClassName, Index, "Reflection", value);
    reflection = model.CallReal(ClassName, Index, "Reflection");
  }
}

/// <summary>
/// Gets or sets the reflection color.
/// </summary>
/// <seealso cref="Color"/>
public Color ReflectionColor
{
  get
  {
    return model.Colors[reflectionColor];
  }
  set
  {
    model.Call(ClassName, Index, "ReflectionColor", value);
    reflectionColor = model.CallIndex(ClassName, Index, "ReflectionColor");
  }
}

/// <summary>
/// Gets or sets the bitmap to use for the reflection map.
/// </summary>
/// <remarks>
/// If <see langword="null"/>, a spherical environment map is computed and used for the reflection map.
/// </remarks>
/// <seealso cref="Picture"/>
public Picture ReflectionMap
{
  get
  {
    return model.Pictures[reflectionMap];
  }
  set
  {
    model.Call(ClassName, Index, "ReflectionMap", value);
    reflectionMap = model.CallIndex(ClassName, Index, "ReflectionMap");
  }
}

/// <summary>
/// Gets or sets the smoothness of the object surface, that affects the spread of the highlight of
/// the specular color.
/// </summary>
/// <remarks>
/// This value is equal or greater than 0.
/// </remarks>
/// <seealso cref="SpecularColor"/>
public double Roughness
{
  get
  {
    return roughness;
  }
  set
  {
    model.Call(ClassName, Index, "Roughness", value);
    roughness = model.CallReal(ClassName, Index, "Roughness");
  }
}

/// <summary>
/// Gets or sets the scale applied to the reflection texture map.
/// </summary>
/// <seealso cref="Texture"/>
public double Scale
{
  get
  {
    return scale;
  }
  set
  {
    model.Call(ClassName, Index, "Scale", value);
    scale = model.CallReal(ClassName, Index, "Scale");
  }
}

/// <summary>
/// Gets or sets the type of solid texture to apply to the surface.
/// </summary>
/// <remarks>
/// If <see langword="null"/>, no solid texture is used to generate the texture map.
/// </remarks>
/// <seealso cref="SolidTexture"/>
public SolidTexture SolidTexture
{
  get
  {
    // The field is an index into model.SolidTextures.
    return model.SolidTextures[solidTexture];
  }
  set
  {
    model.Call(ClassName, Index, "SolidTexture", value);
    solidTexture = model.CallIndex(ClassName, Index, "SolidTexture");
  }
}

/// <summary>
/// Gets or sets the specularity radio coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Specular
{
  get
  {
    return specular;
  }
  set
  {
    model.Call(ClassName, Index, "Specular", value);
    specular = model.CallReal(ClassName, Index, "Specular");
  }
}

/// <summary>
/// Gets or sets the specular color.
/// </summary>
/// <seealso cref="Color"/>
public Color SpecularColor
{
  get
  {
    return model.Colors[specularColor];
  }
  set
  {
    model.Call(ClassName, Index, "SpecularColor", value);
    specularColor = model.CallIndex(ClassName, Index, "SpecularColor");
  }
}

/// <summary>
/// Gets or sets the basic texture map.
/// </summary>
/// <remarks>
/// If <see langword="null"/>, no basic texture is applied.
/// </remarks>
public Picture Texture
{
  get
  {
    return model.Pictures[texture];
  }
  set
  {
    model.Call(ClassName, Index, "Texture",  value);
    texture = model.CallIndex(ClassName, Index, "Texture");
  }
}

/// <summary>
/// Gets or sets the appearance of the texture map.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double TextureAmount
{
  get
  {            
    return textureAmount;
  }
  set
  {
    model.Call(ClassName, Index, "TextureAmount", value);
    textureAmount = model.CallReal(ClassName, Index, "TextureAmount");
  }
}

/// <summary>
/// Gets or sets whether to blend neighboring pixels in the texture map.
/// </summary>
/// <seealso cref="Texture"/>
public bool TextureInterpolation
{
  get
  {
    return textureInterpolation;
  }
  set
  {
    model.Call(ClassName, Index, "TextureInterpolation", value);
    // Boolean properties are read back with CallBool, just as numeric ones use CallReal.
    textureInterpolation = model.CallBool(ClassName, Index, 
     "TextureInterpolation");
  }
}

/// <summary>
/// Gets or sets the offset that is applied to project the texture on the mesh.
/// </summary>
/// <seealso cref="Texture"/>
/// <seealso cref="Projection"/>
public Vect2 TextureOffsets
{
  get
  {
    return textureOffsets;
  }
  set
  {
    model.Call(ClassName, Index, "TextureOffsets", value);
    textureOffsets = model.CallVect2(ClassName, Index, "TextureOffsets");
  }
}

/// <summary>
/// Gets or sets the projection mode to apply to the texture map.
/// </summary>
/// <seealso cref="Texture"/>
/// <seealso cref="Projection"/>
public Projection TextureProjection
{
  get
  {
    return textureProjection;
  }
  set
  {
    model.Call(ClassName, Index, "TextureProjection", value);
    textureProjection = model.CallEnum<Projection>(ClassName, Index, 
     "TextureProjection");
  }
}

/// <summary>
/// Gets or sets the scales that are applied after projection on the axis of the texture map.
/// </summary>
/// <seealso cref="Texture"/>
/// <seealso cref="Projection"/>
public Vect2 TextureScales
{
  get
  {
    return textureScales;
  }
  set
  {
    model.Call(ClassName, Index, "TextureScales", value);
    textureScales = model.CallVect2(ClassName, Index, "TextureScales");
  }
}

/// <summary>
/// Gets or sets whether to repeat the texture map to cover all the mesh.
/// </summary>
/// <remarks>
/// If set to <see langword="false"/>, the texture map is completely drawn beside the mesh.
/// When the appearance is wider than the mesh, vertical bands of the texture map at the left and
/// right are colored with <see cref="DiffuseColor"/>. When the appearance is taller than the mesh,
/// horizontal bands of the texture map at the top and bottom are colored with <see cref="DiffuseColor"/>.
/// If set to <see langword="true"/>, the texture map is repeated to cover appearance area.
/// </remarks>
/// <seealso cref="Texture"/>
public bool TextureTiling
{
  get
  {
    return textureTiling;
  }
  set
  {
    model.Call(ClassName, Index, "TextureTiling", value);
    textureTiling = model.CallBool(ClassName, Index, "TextureTiling");
  }
}

/// <summary>
/// Gets or sets the transparency coefficient.
/// </summary>
/// <remarks>
/// This value is in the interval [0;1].
/// </remarks>
public double Transparency
{
  get
  {
    return transparency;
  }
  set
  {
    model.Call(ClassName, Index, "Transparency", value);
    transparency = model.CallReal(ClassName, Index, "Transparency");
  }
}

/// <summary>
/// Gets or sets whether to take into account all the faces of the mesh.
/// </summary>
/// <remarks>
/// If <see langword="true"/>, the faces not facing the camera can also be seen. If <see langword="false"/>,
/// the faces not facing the camera are not displayed.
/// </remarks>
public bool TwoSided
{
  get
  {
    return twoSided;
  }
  set
  {
    model.Call(ClassName, Index, "TwoSided", value);
    twoSided = model.CallBool(ClassName, Index, "TwoSided");
  }
}

/// <summary>
/// Gets a canvas with an image of the material.
/// </summary>
public override Image Preview
{
  get
  {
    return preview;
  }
}

/// <summary>
/// The engine uses this name to address every call made on this material, so it must match the
/// engine's class name.
/// </summary>
protected override string ClassName
{
  get
  {
    return "Material";
  }
}

/// <summary>
/// Drop this material at a given position within the current viewpoint.
/// </summary>
/// <remarks>
/// If this material is not compatible with type of an element or part of element, a message 
/// is displayed to the user. 
/// </remarks>
/// <seealso cref="Material()"/>
/// <seealso cref="Drop(Point, bool)"/>
/// <seealso cref="Position"/>
public bool Drop(Point p)
{
  // Unlike Drop(p, inquiry), this overload leaves model.Player.InquiryOnly as it is, so it behaves
  // as a real drop only while that flag is false.
  return model.CallBool(ClassName, Index, "Drop", p);
}

/// <overload>
/// Drops this material.
/// </overload>
/// <summary>
/// Drops this material at a given position within the current viewpoint.
/// </summary>
/// <param name="p">Position of the point where the material must be dropped.</param>
/// <param name="inquiry">Indicate if the dropping is an inquiry.</param>
/// <returns><see langword="true"/> if this material is compatible with one or more elements
/// or section of element; otherwise <see langword="false"/>.</returns>
/// <remarks>
/// <para>If the dropping is an inquiry, no drop operation will occur, no material will be
/// affected, no additional forms will be displayed. If true is returned, this material is
/// compatible with one or more elments or section of element.
/// </para>
/// <para>
/// If the dropping is not an inquiry, dropping will occur iif the dropping point is
/// constrained by one or more elements or section of element.
/// </para>
/// <para>
/// If this material is not compatible with type of an element or part of element, a message 
/// is displayed to the user.
/// </para>
/// </remarks>
/// <seealso cref="Material()"/>
/// <seealso cref="Drop(Point)"/>
/// <seealso cref="Position"/>
public bool Drop(Point p, bool inquiry)
{
  bool result;
  // The inquiry flag lives on the shared player, so it is raised only around this one call and
  // cleared straight after, so that later drops are real drops.
  model.Player.InquiryOnly = inquiry;
  result = model.CallBool(ClassName, Index, "Drop", p);
  model.Player.InquiryOnly = false;
  return result;
}

/// <overload>
/// Represents a 3D material.
/// </overload>
/// <summary>
/// Initializes a new instance of the <see cref="Material"/> class.
/// </summary>
/// <remarks>
/// <para>
/// This method is designed to be used by control.
/// </para>
/// </remarks>
public Material() : base ()
{
  // These defaults apply only until the first Poll, which replaces every field with the engine's
  // values. The index fields (colours, maps, textures) start at 0.
  ambient = 1;
  anisotropyOrientationScales = new Vect2(1,1);
  bumpiness = 0.25;
  bumpMapProjection = Projection.X;
  bumpScales = new Vect2(1,1);
  diffuse = 1;
  edgesOpacity = 0.5;
  reflection = 0.5;
  roughness = 10;
  scale = 1;
  textureAmount = 1;
  textureInterpolation = true;
  textureProjection = Projection.X;
  textureScales = new Vect2(1,1);
  textureTiling = true;
  // The preview starts as a blank, fully transparent 32x32 ARGB bitmap until UpdatePreview
  // replaces it.
  preview = 
    new System.Drawing.Bitmap(32, 32, PixelFormat.Format32bppArgb);
}

public override void Apply()
{
  // The base state is pushed first, so the attributes below go to the element at its current
  // index.
  base.Apply();
  // save all attributes
  model.Call(ClassName, index, "Ambient", ambient);
  // Colour and picture attributes pass the resolved objects through the properties, not the raw
  // cached indices.
  model.Call(ClassName, index, "AmbientColor", AmbientColor);
  model.Call(ClassName, index, "Anisotropy", anisotropy);
  model.Call(ClassName, index, "AnisotropyOrientation", anisotropyOrientation);
  model.Call(ClassName, index, "AnisotropyOrientationMap", AnisotropyOrientationMap);
  model.Call(ClassName, index, "AnisotropyOrientationScales", anisotropyOrientationScales);
  model.Call(ClassName, index, "Bumpiness", bumpiness);
  model.Call(ClassName, index, "BumpMap", BumpMap);
  model.Call(ClassName, Index, "BumpMapProjection", bumpMapProjection);
  model.Call(ClassName, index, "BumpScales", bumpScales);
  model.Call(ClassName, index, "ColorMap", ColorMap);
  model.Call(ClassName, index, "Diffuse", diffuse);
  model.Call(ClassName, index, "DiffuseColor", DiffuseColor);
  model.Call(ClassName, index, "EdgesOpacity", edgesOpacity);
  model.Call(ClassName, index, "Emissive", emissive);
  model.Call(ClassName, index, "FaceColorBias", faceColorBias);
  model.Call(ClassName, index, "Reflection", reflection);
  model.Call(ClassName, index, "ReflectionColor", ReflectionColor);
  model.Call(ClassName, index, "ReflectionMap", ReflectionMap);
  model.Call(ClassName, index, "Roughness", roughness);
  model.Call(ClassName, index, "Scale", scale);
  model.Call(ClassName, index, "SolidTexture", SolidTexture);
  model.Call(ClassName, index, "Specular", specular);
  model.Call(ClassName, index, "SpecularColor", SpecularColor);
  model.Call(ClassName, index, "Texture", Texture);
  model.Call(ClassName, index, "TextureAmount", textureAmount);
  model.Call(ClassName, index, "TextureInterpolation", textureInterpolation);
  model.Call(ClassName, index, "TextureOffsets", textureOffsets);
  model.Call(ClassName, index, "TextureProjection", textureProjection);
  model.Call(ClassName, index, "TextureScales", textureScales);
  model.Call(ClassName, index, "TextureTiling", textureTiling);
  model.Call(ClassName, index, "Transparency", transparency);
  model.Call(ClassName, index, "TwoSided", twoSided);
}

/// <summary>
/// Reads every attribute back from the engine into the cache and then rebuilds the preview. Each
/// call renders the thumbnail scene twice.
/// </summary>
public override void Poll()
{
  base.Poll();
  ambient = model.CallReal(ClassName, index, "Ambient");
  ambientColor = model.CallIndex(ClassName, index, "AmbientColor");
  anisotropy = model.CallReal(ClassName, index, "Anisotropy");
  anisotropyOrientation = model.CallReal(ClassName, index, "AnisotropyOrientation");
  anisotropyOrientationMap = model.CallIndex(ClassName, index, "AnisotropyOrientationMap");
  anisotropyOrientationScales = model.CallVect2(ClassName, index, "AnisotropyOrientationScales");
  bumpiness = model.CallReal(ClassName, index, "Bumpiness");
  bumpMap = model.CallIndex(ClassName, index, "BumpMap");
  bumpMapProjection = model.CallEnum<Projection>(ClassName, Index, "BumpMapProjection");
  bumpScales = model.CallVect2(ClassName, index, "BumpScales");
  colorMap = model.CallIndex(ClassName, index, "ColorMap");
  diffuse = model.CallReal(ClassName, index, "Diffuse");
  diffuseColor = model.CallIndex(ClassName, index, "DiffuseColor");
  edgesOpacity = model.CallReal(ClassName, index, "EdgesOpacity");
  emissive = model.CallReal(ClassName, index, "Emissive");
  faceColorBias = model.CallReal(ClassName, index, "FaceColorBias");
  reflection = model.CallReal(ClassName, index, "Reflection");
  reflectionColor = model.CallIndex(ClassName, index, "ReflectionColor");
  reflectionMap = model.CallIndex(ClassName, index, "ReflectionMap");
  roughness = model.CallReal(ClassName, index, "Roughness");
  scale = model.CallReal(ClassName, index, "Scale");
  solidTexture = model.CallIndex(ClassName, index, "SolidTexture");
  specular = model.CallReal(ClassName, index, "Specular");
  specularColor = model.CallIndex(ClassName, index, "SpecularColor");
  texture = model.CallIndex(ClassName, index, "Texture");
  textureAmount = model.CallReal(ClassName, index, "TextureAmount");
  textureInterpolation = model.CallBool(ClassName, index, "TextureInterpolation");
  textureOffsets = model.CallVect2(ClassName, index, "TextureOffsets");
  textureProjection = model.CallEnum<Projection>(ClassName, index, "TextureProjection");
  textureScales = model.CallVect2(ClassName, index, "TextureScales");
  textureTiling = model.CallBool(ClassName, index, "TextureTiling");
  transparency = model.CallReal(ClassName, index, "Transparency");
  twoSided = model.CallBool(ClassName, index, "TwoSided");
  // The preview is rebuilt last, because UpdatePreview renders with this material in the engine's
  // current state.
  UpdatePreview();
}

public override bool Update()
{
  // The material is re-read only when the base reports a change, and the same result is passed on
  // to the caller.
  if (base.Update())
  {
    Poll();
    return true;
  }
  return false;
}

// update the material's preview canvas
private void UpdatePreview()
{
  // The preview is built from two renders of the shared thumbnail scene. The first render gives
  // the coverage mask and the second gives the colours.
  Model mod;
  System.Drawing.Bitmap image1, image2, image3;
  BitmapData bd1, bd2, bd3;
  IntPtr ptr1, ptr2, ptr3;
  Rectangle rect = new Rectangle(0, 0, 32, 32);
  // render the sphere with the default material against white
  mod = Designer.Instance.Thumbnail;
  // The first render uses the default material against a white background. Where a pixel is still
  // white, nothing was drawn there.
  mod.Instances[0].Material = mod.Materials[0];
  mod.Call("Background", "Color", "'White'");
  image1 = mod.Snapshot.RenderToImage();
  // render the sphere with this material against the background
  mod.Instances[0].Material = this;
  mod.Call("Background", "Color", "'Background'");
  image2 = mod.Snapshot.RenderToImage();
  // build an image with proper alpha channel
  image3 = new System.Drawing.Bitmap(32, 32, PixelFormat.Format32bppArgb);
  bd3 = image3.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
  ptr3 = bd3.Scan0;
  // The renders are read as 24bpp, so each pixel is 3 bytes at offset y * Stride + x * 3. Stride
  // can include row padding, so it is not always x * 3 per row.
  bd1 = image1.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
  ptr1 = bd1.Scan0;
  bd2 = image2.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
  ptr2 = bd2.Scan0;
  for (int y = 0; y < 32; y++)
  {
    for (int x = 0; x < 32; x++)
    {
      // Only the first byte of the white-background pixel is used, as the mask sample.
      byte bt = System.Runtime.InteropServices.Marshal.ReadByte(ptr1, y * bd1.Stride + x * 3);
      byte r = System.Runtime.InteropServices.Marshal.ReadByte(ptr2, y * bd2.Stride + x * 3);
      byte g = System.Runtime.InteropServices.Marshal.ReadByte(ptr2, y * bd2.Stride + x * 3 + 1);
      byte b = System.Runtime.InteropServices.Marshal.ReadByte(ptr2, y * bd2.Stride + x * 3 + 2);
      // Additive binds tighter than shift, so this is (255 - bt) << 24. A white background byte
      // (255) gives alpha 0, and a black pixel (0) gives alpha 255. The three colour bytes keep
      // their memory order in the 32bpp pixel.
      Marshal.WriteInt32(ptr3, y * bd3.Stride + x * 4, 255 - bt << 24 | b <<
        16 | g << 8 | r);
    }
  }
  // All three bitmaps must be unlocked before image3 is used as the preview.
  image3.UnlockBits(bd3);
  image1.UnlockBits(bd1);
  image2.UnlockBits(bd2);
  // The preview is replaced with a new bitmap on each poll; the old one is not disposed here.
  preview = image3;
}

private double ambient;
private int ambientColor;
private double anisotropy;
private double anisotropyOrientation;
private int anisotropyOrientationMap;
private Vect2 anisotropyOrientationScales;
private double bumpiness;
private int bumpMap;
private Projection bumpMapProjection;
private Vect2 bumpScales;
private int colorMap;
private double diffuse;
private int diffuseColor;
private double edgesOpacity;
private double emissive;
private double faceColorBias;
private double reflection;
private int reflectionColor;
private int reflectionMap;
private double roughness;
private double scale;
private int solidTexture;
private double specular;
private int specularColor;
private int texture;
private double textureAmount;
private bool textureInterpolation;
private Vect2 textureOffsets;
private Projection textureProjection;
private Vect2 textureScales;
private bool textureTiling;
private double transparency;
private bool twoSided;
private System.Drawing.Bitmap preview;
} // class Material

} // namespace JallaLin
