using System;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is the name of a GeneratorType, the kind of random number generator
    /// that Converter.GetGenerator builds.
    /// </summary>
    public sealed class RandGeneratorProperty : MetaProperty, IRandGeneratorProperty
    {
        private string mDefault;

        /// <summary>
        /// Builds the property from its saved definition; without a saved default the Mersenne
        /// twister is the default.
        /// </summary>
        public RandGeneratorProperty(Ser::RandGeneratorProperty definition)
            : base(definition)
        {
            Type = PropertyType.RandGenerator;
            mDefault = GeneratorType.MersenneTwister.ToString();
            if (definition != null && definition.defaultSpecified)
                mDefault = ((GeneratorType)Enum.Parse(typeof(GeneratorType), definition.@default.ToString(), true)).ToString();
        }

        private RandGeneratorProperty(RandGeneratorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
                mDefault = rhs.mDefault;
        }

        public override object Default
        {
            get { return mDefault; }
        }

        /// <summary>
        /// Gets the names of all generator types.
        /// </summary>
        public string[] GetValues()
        {
            return Enum.GetNames(typeof(GeneratorType));
        }

        /// <summary>
        /// A name is valid when it names a generator type, ignoring case as GetGeneratorType does.
        /// </summary>
        public override bool IsValid(object val)
        {
            string s = val as string;
            if (s != null)
            {
                foreach (string name in GetValues())
                {
                    if (string.Compare(name, s, true) == 0)
                        return true;
                }
                return false;
            }
            return IsExternalValue(val);
        }

        public override object Clone()
        {
            return new RandGeneratorProperty(this);
        }

        public override bool Equals(object obj)
        {
            IRandGeneratorProperty rp = obj as IRandGeneratorProperty;
            if (rp != null)
                return base.Equals(obj) && object.Equals(mDefault, rp.Default);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
