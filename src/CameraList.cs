/*
 * Exposes the model's one camera as a list with a single entry, raising an item-changed
 * notification when that camera's version moves.
 */
using System;
using System.ComponentModel;

namespace JallaLin
{
    class CameraList : ModelElementList<Camera>
    {
      public CameraList(Model owner)
         : base(owner)
      {
          list.Add(new Camera() { Owner = model, Index = 0 });
      }

      protected override string ClassName
      {
         get { return "Camera"; }
      }

      public override Camera Current
      {
         get { return this[0]; }
      }

      public override void Update()
      {
          Camera cam = this[0];
          // Only index 0 is ever checked or reported.
          if (cam.Update())
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, 0));
      }

      public override void PollEvents()
      {
      }
   }
}
