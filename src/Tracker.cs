/*
 * Keeps one shared undo/redo history for the current model as a list of actions plus a position
 * that splits it into undoable entries below and redoable entries from it on. Record methods build
 * attribute-change, add, delete or grouped actions, and AddAction drops the redo tail and caps the
 * list at Levels. A state machine routes records: Begin/End merge a run of attribute edits into
 * one entry, BeginMulti/EndMulti collect several actions into one group, otherwise each record is
 * its own entry. Undo and Redo replay entries against the stored model, and Changed signals
 * history changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JallaLin
{
  /// <summary>
  /// Represents the undo/redo mechanism.
  /// </summary>
  class Tracker
  {
    /// <summary>
    /// Created once and shared through Instance; the private constructor prevents any other
    /// instance.
    /// </summary>
    private static readonly Tracker instance = new Tracker();

    private Model model;
    /// <summary>
    /// Holds the history oldest first; indexes below position can be undone and those from position
    /// on can be redone.
    /// </summary>
    private readonly List<Action> changes;
    /// <summary>
    /// Upper bound on kept entries, enforced by AddAction and by the option handler removing from
    /// the front.
    /// </summary>
    private int levels;
    /// <summary>
    /// Counts undoable entries and marks the first redoable one. Example with Levels 3: adding d to
    /// [a,b,c] at position 1 gives [a,d] at position 2, while adding d at position 3 gives [b,c,d]
    /// at position 3.
    /// </summary>
    private int position;
    /// <summary>
    /// Record stores each change separately, Begin waits for the first change of a merged run, Hold
    /// folds later changes into it, and Multiple routes changes into the open MultiAction at the
    /// end of the list.
    /// </summary>
    private State state;

    public event EventHandler Changed;


    private Tracker()
    {
      state = State.Record;
      changes = new List<Action>(10);
      levels = OptionsForm.undo_int;
      // Later edits to this option reach tracker_Levels_Changed, which trims the history at once.
      Options.Instance["Tracker", "LevelsTemp"].Changed += new EventHandler(tracker_Levels_Changed);
      position = 0;
    }

    /// <summary>
    /// Gets or sets the tracked model.
    /// </summary>
    public Model Model
    {
      get { return model; }
      set
      {
        // Setting null clears the history first, because its entries were recorded against the
        // previous model.
        if (value == null) Reset();
        model = value;
      }
    }

    /// <summary>
    /// Defines number of steps for undo.
    /// </summary>
    public int Levels
    {
      get { return levels; }
      // The setter only stores the value; entries already above the new limit are not trimmed
      // here.
      set { levels = value; }
    }

    /// <summary>
    /// Gets the number of possible undo steps at this time.
    /// </summary>
    public int UndoCount
    {
      get { return position; }
    }

    /// <summary>
    /// Gets the number of possible redo steps at this time.
    /// </summary>
    public int RedoCount
    {
      get { return changes.Count - position; }
    }

    /// <summary>
    /// Gets the tracker instance.
    /// </summary>
    public static Tracker Instance
    {
      get { return instance; }
    }


    // Event Handling //////////////

    protected virtual void OnChanged(EventArgs args)
    {
      if (Changed != null) Changed(this, args);
    }

    /// <summary>
    /// Method called when a model is opened.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Event arguments.</param>
    public void model_Opened(object sender, EventArgs args)
    {
      model = (Model)sender;
      // From here on, a change of the model's current object purges every top-level action tagged
      // Object.
      model.Objects.CurrentChanged += new EventHandler(object_CurrentChanged);
    }

    /// <summary>
    /// Method called when a model is closed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Event arguments.</param>
    public void model_Closed(object sender, EventArgs args)
    {
      Reset();
      // Runs a collection right after clearing, so objects held only by the cleared actions can be
      // reclaimed in this pass.
      GC.Collect();
    }

    private void tracker_Levels_Changed(object sender, EventArgs args)
    {
      Option opt = (Option)sender;
      bool changed = false;
      levels = (int)opt.Value;
      // Removes the oldest entries first, and RemoveActionAt lowers position for each one.
      // Example: 5 entries at position 5 with a new limit of 3 leave the last 3 entries at
      // position 3.
      while (changes.Count > levels)
      {
        RemoveActionAt(0);
        changed = true;
      }
      // Listeners are told only when something was actually trimmed.
      if (changed) OnChanged(EventArgs.Empty);
    }

    private void object_CurrentChanged(object sender, EventArgs args)
    {
      PurgeObjectActions();
    }


    // Recording Actions ///////////

    public void Record(string class_, string attribute, object old, object new_)
    {
      AttrChange change = new AttrChange(Component.None, class_, attribute, old, new_);
      // A non-null value equal to the old one records nothing, while a null new value is always
      // recorded, even when old is null too.
      if (new_ != null && new_.Equals(old)) return;

      switch (state)
      {
        // The first change after Begin becomes a normal entry, but Changed waits until End.
        case State.Begin:
          AddAction(change);
          state = State.Hold;
          break;

        case State.Multiple:
          ((MultiAction)changes.Last()).Add(change);
          break;

        // Only the new value is taken, and the class and attribute passed here are ignored. The
        // last entry keeps its original old value, so one undo returns to the state before Begin.
        case State.Hold:
          change = (AttrChange)changes.Last();
          change.New = new_;
          break;

        // Default path: one entry per change, announced at once.
        case State.Record:
          AddAction(change);
          OnChanged(EventArgs.Empty);
          break;
      }
    }

    public void RecordModel(string class_, int index, string attribute, object old, object new_)
    {
      // Follows the same flow as Record, tagged Model and carrying the element index. In Hold the
      // last entry must be an ElementAttrChange for the cast to succeed.
      ElementAttrChange change = new ElementAttrChange(Component.Model, class_, index, attribute, old, new_);
      if (new_ != null && new_.Equals(old)) return;

      switch (state)
      {
        case State.Begin:
          AddAction(change);
          state = State.Hold;
          break;

        case State.Multiple:
          ((MultiAction)changes.Last()).Add(change);
          break;

        case State.Hold:
          change = (ElementAttrChange)changes.Last();
          change.New = new_;
          break;

        case State.Record:
          AddAction(change);
          OnChanged(EventArgs.Empty);
          break;
      }
    }

    public void RecordObject(string class_, int index, string attribute, object old, object new_)
    {
      // Tagged Object, so PurgeObjectActions discards these entries when the current object
      // changes.
      ElementAttrChange change = new ElementAttrChange(Component.Object, class_, index, attribute, old, new_);
      if (new_ != null && new_.Equals(old)) return;

      switch (state)
      {
        case State.Begin:
          AddAction(change);
          state = State.Hold;
          break;

        case State.Multiple:
          ((MultiAction)changes.Last()).Add(change);
          break;

        case State.Hold:
          change = (ElementAttrChange)changes.Last();
          change.New = new_;
          break;

        case State.Record:
          AddAction(change);
          OnChanged(EventArgs.Empty);
          break;
      }
    }

    public void RecordAdd<T>(ElementList<T> list, T added) where T: Element, new()
    {
      // The class name comes from the element's runtime type and appears only in descriptions.
      // Changed is raised on every call, inside a multi action too.
      Action action = new ElementAdd<T>(Component.None, added.GetType().Name, list, new T[] { added });
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    public void RecordDelete<T>(ElementList<T> list, T added) where T: Element, new()
    {
      Action action = new ElementDelete<T>(Component.None, added.GetType().Name, list, new T[] { added });
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    public void RecordModelAdd<T>(ModelElementList<T> list, T added) where T: ModelElement, new()
    {
      Action action = new ElementAdd<T>(Component.Model, added.GetType().Name, list, new T[] { added });
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    public void RecordModelDelete<T>(ModelElementList<T> list, T deleted) where T: ModelElement, new()
    {
      Action action = new ElementDelete<T>(Component.Model, deleted.GetType().Name, list, new T[] { deleted });
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    public void RecordModelCleanUp<T>(ModelElementList<T> list, T[] deleted) where T : ModelElement, new()
    {
      try
      {
        // An empty array makes deleted[0] throw, so nothing is recorded; the empty catch also
        // discards any other exception raised while building or adding the action.
        Action action = new ElementDelete<T>(Component.Model, deleted[0].GetType().Name, list, deleted);
        if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
        else AddAction(action);
        OnChanged(EventArgs.Empty);
      }
      catch { }
    }

    public void RecordObjectAdd<T>(ElementList<T> list, T added) where T: Element, new()
    {
      Action action = new ElementAdd<T>(Component.Object, added.GetType().Name, list, new T[] { added });
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    public void RecordObjectAdd<T>(ElementList<T> list, T[] added) where T: Element, new()
    {
      // One entry covers the whole array and is named after the first element's type; an empty
      // array throws at added[0].
      Action action = new ElementAdd<T>(Component.Object, added[0].GetType().Name, list, added);
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    public void RecordObjectDelete<T>(ElementList<T> list, T deleted) where T: Element, new()
    {
      Action action = new ElementDelete<T>(Component.Object, deleted.GetType().Name, list, new T[] { deleted });
      if (state == State.Multiple) ((MultiAction)changes.Last()).Add(action);
      else AddAction(action);
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Marks the beginning of actions that belong together.
    /// </summary>
    public void Begin()
    {
      // Calling Begin again during a holding run keeps that run open, so nested Begin calls still
      // yield one entry.
      if (state != State.Hold) state = State.Begin;
    }

    /// <summary>
    /// Marks the end of actions that belong together.
    /// </summary>
    public void End()
    {
      // Changed is skipped only when nothing was recorded since Begin; every path returns to
      // Record.
      if (state != State.Begin) OnChanged(EventArgs.Empty);
      state = State.Record;
    }

    /// <summary>
    /// Marks the beginning of a multi action.
    /// </summary>
    /// <param name="description">Description of the multi action.</param>
    public void BeginMulti(string description)
    {
      Action action = new MultiAction(Component.None, description);
      // The group is added empty, and later records in Multiple state append to it through
      // changes.Last(). Its Component decides whether PurgeObjectActions may drop the whole group.
      state = State.Multiple;
      AddAction(action);
    }

    public void BeginModelMulti(string description)
    {
      Action action = new MultiAction(Component.Model, description);
      state = State.Multiple;
      AddAction(action);
    }

    public void BeginObjectMulti(string description)
    {
      Action action = new MultiAction(Component.Object, description);
      // Tagged Object, so the whole group is purged when the current object changes.
      state = State.Multiple;
      AddAction(action);
    }

    /// <summary>
    /// Marks the end of a multi action.
    /// </summary>
    public void EndMulti()
    {
      state = State.Record;
      // An empty group is removed again without raising Changed; RemoveActionAt also lowers
      // position, because the group sat just below it.
      if (((MultiAction)changes.Last()).Count == 0) RemoveActionAt(changes.Count - 1);
      else OnChanged(EventArgs.Empty);
    }


    /// <summary>
    /// Resets the tracker, deletes everything.
    /// </summary>
    public void Reset()
    {
      changes.Clear();
      position = 0;
      // Raised even when the history was already empty.
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Activates the action before the current one.
    /// </summary>
    /// <param name="count">Number of undo steps.</param>
    public void Undo(int count)
    {
      // count must not exceed UndoCount, otherwise changes[position - 1] reaches index -1 and
      // throws. Changed is raised once, after all steps.
      for (int i = 0; i < count; i++)
      {
        changes[position - 1].Undo(model);
        position--;
      }
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Activates the action after the current one.
    /// </summary>
    /// <param name="count">Number of redo steps.</param>
    public void Redo(int count)
    {
      // count must not exceed RedoCount, or changes[position] runs past the end of the list.
      for (int i = 0; i < count; i++)
      {
        changes[position].Redo(model);
        position++;
      }
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Gets the i'th undo action.
    /// </summary>
    /// <param name="i">Index.</param>
    /// <returns>Undo action at i.</returns>
    public string GetUndoAction(int i)
    {
      // i = 0 is the most recent undoable entry; with position 3, i = 1 reads changes[1].
      return changes[position - (1 + i)].UndoDescription;
    }

    /// <summary>
    /// Gets the i'th redo action.
    /// </summary>
    /// <param name="i">Index.</param>
    /// <returns>Redo action at i.</returns>
    public string GetRedoAction(int i)
    {
      // i = 0 is the entry the next Redo would replay.
      return changes[position + i].RedoDescription;
    }


    // private methods ////////////

    private void AddAction(Action action)
    {
      // delete existing redo actions
      while (position < changes.Count) changes.RemoveAt(position);

      // add new action
      changes.Add(action);

      // delete old actions
      if (changes.Count > Levels) changes.RemoveAt(0);

      // increase current step
      position = Math.Min(position + 1, Levels);
    }

    private void RemoveActionAt(int index)
    {
      // Lowers position when an entry below it goes, so the same entries stay undoable. Example:
      // at position 2, removing index 0 leaves position 1.
      changes.RemoveAt(index);
      if (index < position) position--;
    }

    private void PurgeObjectActions()
    {
      bool changed = false;
      // i advances only when nothing was removed, because RemoveAt shifts the next entry into slot
      // i. Only top-level entries are checked, so Object actions inside a group tagged otherwise
      // stay.
      for (int i = 0; i < changes.Count; )
      {
        if (changes[i].Component == Component.Object)
        {
          RemoveActionAt(i);
          changed = true;
        }
        else i++;
      }
      if (changed) OnChanged(EventArgs.Empty);
    }


    // Action /////////////////////

    private enum Component { None, Model, Object };
    private enum State { Begin, Hold, Multiple, Record };

    /// <summary>
    /// Base of every history entry. Undo and Redo replay it against the given model, and the
    /// descriptions label it for GetUndoAction and GetRedoAction.
    /// </summary>
    private abstract class Action
    {
      protected readonly Component component;
      protected readonly string class_;

      /// <summary>
      /// Description of the undo action.
      /// </summary>
      abstract public string UndoDescription { get; }

      /// <summary>
      /// Description of the redo action.
      /// </summary>
      abstract public string RedoDescription { get; }

      abstract public void Undo(Model model);
      abstract public void Redo(Model model);

      public Action(Component component, string class_)
      {
        this.component = component;
        this.class_ = class_;
      }

      public Component Component { get { return component; } }

      protected string GetString(object value)
      {
        // Formats a value for descriptions: null as "null", an Element as its Index, a bool as 0
        // or 1, a double through DoubleToString, anything else through ToString.
        if (value == null || value is Element) return (value != null ? ((Element)value).Index.ToString() : "null");
        if (value is bool) return (!(bool)value ? "0" : "1");
        if (value is double) return Priberix3DPlayer.DoubleToString((double)value);
        return value.ToString();
      }
    }

    private class MultiAction : Action
    {
      private readonly List<Action> list;
      private readonly string description;

      /// <summary>
      /// The base class name is fixed, since group descriptions use only the given text.
      /// </summary>
      public MultiAction(Component component, string description) : base(component, "Dummy")
      {
        list = new List<Action>(3);
        this.description = description;
      }

      /// <summary>
      /// Number of actions.
      /// </summary>
      public int Count { get { return list.Count; } }

      override public string UndoDescription { get { return Resources.Localization.Undo + " " + description; } }
      override public string RedoDescription { get { return Resources.Localization.Redo + " " + description; } }

      /// <summary>
      /// Adds an action to this multi action.
      /// </summary>
      /// <param name="action">Action.</param>
      public void Add(Action action)
      {
        list.Add(action);
      }

      override public void Undo(Model model)
      {
        // Members are undone from last to first so each one reverts on top of the state it left;
        // Redo replays them in recorded order.
        for (int i = list.Count - 1; i >= 0; i--)
          list[i].Undo(model);
      }

      override public void Redo(Model model)
      {
        for (int i = 0; i < list.Count; i++)
          list[i].Redo(model);
      }
    }

    private class AttrChange : Action
    {
      protected readonly string attribute;
      protected readonly object old;
      /// <summary>
      /// Not readonly, because merged runs in Hold state overwrite it through New.
      /// </summary>
      protected object new_;

      public AttrChange(Component component, string class_, string attribute, object old, object new_) : base(component, class_)
      {
        this.attribute = attribute;
        this.old = old;
        this.new_ = new_;
      }

      public object New { get { return new_; } set { new_ = value; } }

      override public string UndoDescription { get { return class_ + " " + attribute + " " + GetString(old); } }
      override public string RedoDescription { get { return class_ + " " + attribute + " " + GetString(new_); } }

      override public void Undo(Model model)
      {
        Apply(model, old);
      }

      override public void Redo(Model model)
      {
        Apply(model, new_);
      }

      private void Apply(Model model, object value)
      {
        // Casting to the runtime type lets overload resolution on model.Call see Element, bool or
        // double instead of object; null takes the Element branch.
        if (value == null || value is Element) model.Call(class_, attribute, (Element)value);
        else if (value is bool) model.Call(class_, attribute, (bool)value);
        else if (value is double) model.Call(class_, attribute, (double)value);
        else model.Call(class_, attribute, value);
      }
    }

    private class ElementAttrChange : AttrChange
    {
      protected readonly int index;

      public ElementAttrChange(Component component, string class_, int index, string attribute, object old, object new_) : base(component, class_, attribute, old, new_)
      {
        this.index = index;
      }

      override public string UndoDescription { get { return class_ + "[" + index + "] " + attribute + " " + GetString(old); } }
      override public string RedoDescription { get { return class_ + "[" + index + "] " + attribute + " " + GetString(new_); } }

      override public void Undo(Model model)
      {
        Apply(model, old);
      }

      override public void Redo(Model model)
      {
        Apply(model, new_);
      }

      /// <summary>
      /// Separate from the private Apply in AttrChange, which is not reachable here, and passes the
      /// element index to each Call.
      /// </summary>
      private void Apply(Model model, object value)
      {
        if (value == null || value is Element) model.Call(class_, index, attribute, (Element)value);
        else if (value is bool) model.Call(class_, index, attribute, (bool)value);
        else if (value is double) model.Call(class_, index, attribute, (double)value);
        else model.Call(class_, index, attribute, value);
      }
    }

    private class ElementAdd<T> : Action where T : Element, new()
    {
      private readonly ElementList<T> list;
      private readonly T[] added;

      public ElementAdd(Component component, string class_, ElementList<T> list, T[] added) : base(component, class_)
      {
        this.list = list;
        this.added = added;
      }

      /// <summary>
      /// Descriptions read the elements' current Index, which Redo may have reassigned.
      /// </summary>
      override public string UndoDescription { get { return (added.Length == 1 ? class_ + "[" + added[0].Index + "] Delete" : class_ + " Delete " + added.Length); } }
      override public string RedoDescription { get { return (added.Length == 1 ? class_ + "[" + added[0].Index + "] Add" : class_ + " Add " + added.Length); } }

      override public void Undo(Model model)
      {
        // Removes the elements in reverse order of addition.
        for (int i = added.Length - 1; i >= 0; i--)
          list.Delete(added[i]);
      }

      override public void Redo(Model model)
      {
        for (int i = 0; i < added.Length; i++)
        {
          // A re-added element takes the index of the fresh entry returned by list.New(), then its
          // own Apply is called.
          T new_ = list.New();
          added[i].Index = new_.Index;
          added[i].Apply();
        }
      }
    }

    private class ElementDelete<T> : Action where T : Element, new()
    {
      private readonly ElementList<T> list;
      private readonly T[] deleted;

      public ElementDelete(Component component, string class_, ElementList<T> list, T[] deleted) : base(component, class_)
      {
        this.list = list;
        this.deleted = deleted;
      }

      override public string UndoDescription { get { return (deleted.Length == 1 ? class_ + "[" + deleted[0].Index + "] Add" : class_ + " Add " + deleted.Length); } }
      override public string RedoDescription { get { return (deleted.Length == 1 ? class_ + "[" + deleted[0].Index + "] Delete" : class_ + " Delete " + deleted.Length); } }
      
      override public void Undo(Model model)
      {
        // Recreates the deleted elements in their original order the same way ElementAdd.Redo
        // does, each taking a fresh index.
        for (int i = 0; i < deleted.Length; i++)
        {
          T new_ = list.New();
          deleted[i].Index = new_.Index;
          deleted[i].Apply();
        }
      }

      override public void Redo(Model model)
      {
        // Deletes them again in reverse array order.
        for (int i = deleted.Length - 1; i >= 0; i--)
          list.Delete(deleted[i]);
      }
    }
  }
}
