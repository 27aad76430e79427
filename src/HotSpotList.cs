/*
 * Hot spot lists create groups of hot spots around the current object's bounding box. Each point
 * is the object's centre plus its dimensions scaled per axis by one row of factors. The table
 * chosen by the Creation value fixes one axis at plus or minus half, so all of its points lie on
 * one face of the box. Its eight rows go around that face, alternating between corners and edge
 * midpoints.
 */
namespace JallaLin
{
  class HotSpotList : ObjectElementList<HotSpot>
  {
    public HotSpotList(Model owner)
      : base(owner)
    {
    }

    protected override string ClassName
    {
      get
      {
        return "HotSpot";
      }
    }

    /// <summary>
    /// Takes the even rows 0, 2, 4 and 6, which are the face's four corners; e.g. centre (0,0,0),
    /// dimensions (2,4,6) and table 0 give (1,2,3), (-1,2,3), (-1,-2,3) and (1,-2,3).
    /// </summary>
    public HotSpot[] Create4(Creation type)
    {
      Model model = Model.Active;
      HotSpot[] hotSpots = new HotSpot[4];
      Vect3 center = model.Objects.Current.GetCenter();
      Vect3 dimensions = model.Objects.Current.GetDimensions();
      Vect3 position;
      // (int)type indexes the six tables, so it must fall in 0..5.
      double[,] factors = Factors[(int)type];
      for (int i = 0; i < 8; i += 2)
      {
        // New hot spots come from the active model's list, and setting Position sends each point
        // to the model and reads it back.
        hotSpots[i / 2] = model.HotSpots.New();
        position = center;
        position.X += dimensions.X * factors[i, 0];
        position.Y += dimensions.Y * factors[i, 1];
        position.Z += dimensions.Z * factors[i, 2];
        hotSpots[i / 2].Position = position;
      }
      return hotSpots;
    }

    /// <summary>
    /// Uses all eight rows, adding the edge midpoints between the corners; e.g. with the numbers
    /// above, row 1 of table 0 gives (0,2,3).
    /// </summary>
    public HotSpot[] Create8(Creation type)
    {
      Model model = Model.Active;
      HotSpot[] hotSpots = new HotSpot[8];
      Vect3 center = model.Objects.Current.GetCenter();
      Vect3 dimensions = model.Objects.Current.GetDimensions();
      Vect3 position;
      double[,] factors = Factors[(int)type];
      for (int i = 0; i < 8; i++)
      {
        hotSpots[i] = model.HotSpots.New();
        position = center;
        position.X += dimensions.X * factors[i, 0];
        position.Y += dimensions.Y * factors[i, 1];
        position.Z += dimensions.Z * factors[i, 2];
        hotSpots[i].Position = position;
      }
      return hotSpots;
    }

    /// <summary>
    /// The tables, in order, fix +Z, -Z, -Y, +Y, +X and -X at half the dimension.
    /// </summary>
    private static readonly double[][,] Factors = new double[][,]
    {
            new double[,]
            {
                { 0.5, 0.5, 0.5 }, { 0, 0.5, 0.5 }, { -0.5, 0.5, 0.5 },
                { -0.5, 0, 0.5 }, { -0.5, -0.5, 0.5 }, { 0, -0.5, 0.5 },
                { 0.5, -0.5, 0.5 }, { 0.5, 0, 0.5 }
            },
            new double[,]
            {
                { 0.5, 0.5, -0.5 }, { 0, 0.5, -0.5 }, { -0.5, 0.5, -0.5 },
                { -0.5, 0, -0.5 }, { -0.5, -0.5, -0.5 }, { 0, -0.5, -0.5 },
                { 0.5, -0.5, -0.5 }, { 0.5, 0, -0.5 }
            },
            new double[,]
            {
                { 0.5, -0.5, 0.5 }, { 0, -0.5, 0.5 }, { -0.5, -0.5, 0.5 },
                { -0.5, -0.5, 0 }, { -0.5, -0.5, -0.5 }, { 0, -0.5, -0.5 },
                { 0.5, -0.5, -0.5 }, { 0.5, -0.5, 0 }
            },
            new double[,]
            {
                { 0.5, 0.5, 0.5 }, { 0, 0.5, 0.5 }, { -0.5, 0.5, 0.5 },
                { -0.5, 0.5, 0 }, { -0.5, 0.5, -0.5 }, { 0, 0.5, -0.5 },
                { 0.5, 0.5, -0.5 }, { 0.5, 0.5, 0 }
            },
            new double[,]
            {
                { 0.5, 0.5, 0.5 }, { 0.5, 0, 0.5 }, { 0.5, -0.5, 0.5 },
                { 0.5, -0.5, 0 }, { 0.5, -0.5, -0.5 }, { 0.5, 0, -0.5 },
                { 0.5, 0.5, -0.5 }, { 0.5, 0.5, 0 }
            },
            new double[,]
            {
                { -0.5, 0.5, 0.5 }, { -0.5, 0, 0.5 }, { -0.5, -0.5, 0.5 },
                { -0.5, -0.5, 0 }, { -0.5, -0.5, -0.5 }, { -0.5, 0, -0.5 },
                { -0.5, 0.5, -0.5 }, { -0.5, 0.5, 0 }
            }
    };
  }
}
