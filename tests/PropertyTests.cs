/*
 * Checks what BrixFactory builds from serialized property definitions: typed meta-properties with
 * their keys, defaults and units, how they validate numbers, strings and positions, and how values
 * survive a round trip through override XML. Meta supplies most of the properties, and it reloads
 * Test.brix on every call, so each test gets meta-properties of its own.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using Xunit;
using Ser = RenvoDor.Platform.Serialization;

namespace DranoNo.Tests
{
    /// <summary>The property layer as the platform builds it from a brix set's definitions.</summary>
    public class PropertyTests
    {
        /// <summary>
        /// Takes the set's first item as a template and picks the one definition with that name;
        /// Single throws when none or several match, and the cast fails if the first item is not a
        /// template.
        /// </summary>
        private static IMetaProperty Meta(string name)
        {
            Ser.brixSet set = BrixFactory.LoadBrixSet(TestData.Path("Test.brix"));
            Ser.Property definition = ((Ser.Template)set.Items[0]).properties.Single(p => p.name == name);
            return BrixFactory.CreateMetaProperty(definition);
        }

        [Fact]
        public void DefinitionsGiveTypedPropertiesWithTheirDefaults()
        {
            IIntProperty capacity = (IIntProperty)Meta("Capacity");
            Assert.Equal(PropertyType.Int, capacity.Type);
            // The expected key is the definition's category and name joined by a dot.
            Assert.Equal("Definition.Capacity", capacity.Key);
            Assert.Equal(new NumberUnit<int>(10, "Units"), capacity.Default);
            Assert.Equal(new[] { "Units", "Pallets" }, capacity.Units);
            Assert.Equal(1.5, ((IDoubleProperty)Meta("Rate")).Default);
            Assert.Equal("AB", Meta("Code").Default);
            // These definitions are built in place with no default, yet each default must be
            // exactly the .NET type mapped to the property type, since Assert.IsType rejects a
            // subclass.
            IMetaProperty levels = BrixFactory.CreateMetaProperty(new Ser.DoubleVectorProperty { name = "Levels", category = "Definition" });
            IMetaProperty curve = BrixFactory.CreateMetaProperty(new Ser.DoubleMatrixProperty { name = "Curve", category = "Definition" });
            Assert.IsType(BrixFactory.GetDotNetType(levels.Type), levels.Default);
            Assert.IsType(BrixFactory.GetDotNetType(curve.Type), curve.Default);
        }

        [Fact]
        public void NumbersAndStringsAreCheckedAgainstBoundsUnitsAndLength()
        {
            IMetaProperty capacity = Meta("Capacity");
            // 100 Pallets passes and 101 fails, so the upper bound is expected to be 100
            // inclusive; Boxes fails because it is not among the units Units and Pallets.
            Assert.True(capacity.IsValid(new NumberUnit<int>(100, "Pallets")));
            Assert.False(capacity.IsValid(new NumberUnit<int>(101, "Pallets")));
            Assert.False(capacity.IsValid(new NumberUnit<int>(5, "Boxes")));
            Assert.False(capacity.IsValid(-1));
            Assert.False(Meta("Rate").IsValid(10.5));
            // Four characters pass and five fail, so the length limit is expected to be four.
            Assert.True(Meta("Code").IsValid("ABCD"));
            Assert.False(Meta("Code").IsValid("ABCDE"));
        }

        [Fact]
        public void SpacePositionIsCheckedAgainstTheSpaceInMeters()
        {
            // Every axis runs from 0 m to 2 km, so a coordinate is inside up to 2000 m, whatever
            // unit it is given in.
            Space space = new Space(SpaceCoordinates.Cartesian, SpaceAxes.Three);
            space.LowerBoundX = space.LowerBoundY = space.LowerBoundZ = new Coordinate(0, DistanceUnits.Meters);
            space.UpperBoundX = space.UpperBoundY = space.UpperBoundZ = new Coordinate(2, DistanceUnits.Kilometers);
            IMetaProperty location = Meta("Location");

            // Inside has x at 1500 m and y at 1 km, both under 2000 m; outside differs only in x,
            // which is 2001 m.
            Position inside = new Position(1500, DistanceUnits.Meters, 1, DistanceUnits.Kilometers, 0, DistanceUnits.Meters, PositionFormat.Space);
            inside.Space = space;
            Position outside = new Position(2001, DistanceUnits.Meters, 1, DistanceUnits.Kilometers, 0, DistanceUnits.Meters, PositionFormat.Space);
            outside.Space = space;
            // Flat copies inside and drops Z, which the three-axis space rejects; its space is set
            // again after the copy.
            Position flat = new Position(inside);
            flat.CoordZ = null;
            flat.Space = space;

            Assert.True(location.IsValid(inside));
            Assert.False(location.IsValid(outside));
            Assert.False(location.IsValid(flat));
            Assert.True(space.IsValidPosition(space.GetDefaultPosition()));
        }

        [Fact]
        public void ValuesGoToXmlAndBack()
        {
            StringDataCollection tags = new StringDataCollection();
            tags.Add("north");
            tags.Add("cold");
            Position where = new Position(1, DistanceUnits.Meters, 2, DistanceUnits.Feet, 3, DistanceUnits.Meters, PositionFormat.Space);
            object[][] cases =
            {
                new object[] { Meta("Capacity"), new NumberUnit<int>(42, "Pallets") },
                new object[] { Meta("Rate"), 7.25 },
                new object[] { Meta("Tags"), tags },
                new object[] { Meta("Location"), where },
            };
            // Each value becomes the only override of a fresh Brix in a new set and goes through
            // XmlSerializer to text and back. It must come out with the meta-property's key and a
            // value equal to the original.
            foreach (object[] c in cases)
            {
                IMetaProperty meta = (IMetaProperty)c[0];
                Ser.Brix brix = new Ser.Brix();
                brix.overrides = new[] { BrixFactory.InitOverride(meta, c[1]) };
                Ser.brixSet set = new Ser.brixSet();
                set.Items = new Ser.Template[] { brix };

                XmlSerializer serializer = new XmlSerializer(typeof(Ser.brixSet));
                StringWriter text = new StringWriter();
                serializer.Serialize(text, set);
                Ser.brixSet back = (Ser.brixSet)serializer.Deserialize(new StringReader(text.ToString()));

                Ser.Override o = ((Ser.Template)back.Items[0]).overrides[0];
                Assert.Equal(meta.Key, o.key);
                Assert.Equal(c[1], meta.XmlToValue(o.Item));
            }
        }
    }
}
