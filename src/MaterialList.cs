namespace JallaLin
{

/// <summary>
/// Represents a list of materials.
/// </summary>
/// <seealso cref="Model.Materials"/>
internal class MaterialList : ModelElementList<Material>
{

/// <overload>
/// Represents a list of materials.
/// </overload>
/// <summary>
/// Creates a list of materials.
/// </summary>
/// <param name="owner">Model object that owns this list.</param>
/// <seealso cref="Material"/>
/// <seealso cref="Model.Materials"/>
public MaterialList(Model owner) : base(owner) {}

protected override string ClassName
{
  get
  {
    return "Material";
  }
}

/// <summary>
/// Hands the path and element name straight to the engine, which handles the drop.
/// </summary>
public void DragDropPath(string uri, string elt)
{
  model.Call(ClassName, "DragDropPath", uri, elt);
}

public bool Simplify()
{
  // The engine's class name is passed as a literal here rather than through ClassName.
  return model.CallBool("Material", "Simplify");
}

} // class MaterialList

} // namespace JallaLin
