/*
 * A hot spot element mirrors two values that the model holds, its class and its position. Setters
 * send a value to the model and read back what it stored; Apply pushes the cached values, and Poll
 * and Update pull them again.
 */
using JallaLin.UI;
using System;

namespace JallaLin
{
  class HotSpot : ObjectElement
  {
    private int class_;
    private Vect3 position;

    public HotSpot()
    {
    }

    protected override string ClassName
    {
      get
      {
        return "HotSpot";
      }
    }

    public override string Name
    {
      get
      {
        // An empty base name yields a generated label, e.g. index 3 gives "Hot spot 3".
        return base.Name == "" ? "Hot spot " + Index : base.Name;
      }
      set
      {
        base.Name = value;
      }
    }

    public int Class
    {
      get
      {
        return class_;
      }
      set
      {
        model.Call(ClassName, Index, "Class", value);
        class_ = model.CallInt(ClassName, Index, "Class");
      }
    }

    public Vect3 Position
    {
      get
      {
        return position;
      }
      set
      {
        model.Call(ClassName, Index, "Position", value);
        position = model.CallVect3(ClassName, Index, "Position");
      }
    }

    public override void Apply()
    {
      base.Apply();
      model.Call(ClassName, index, "Class", class_);
      model.Call(ClassName, index, "Position", position);
    }

    public override void Poll()
    {
      base.Poll();
      class_ = model.CallInt(ClassName, index, "Class");
      position = model.CallVect3(ClassName, index, "Position");
    }

    public override bool Update()
    {
      // Update always reports true after refreshing from the model.
      Poll();
      return true;
    }
  }
}
