using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using DranoNo.Platform;

namespace DranoNo.Functions
{
	/// <summary>
	/// The FnSubFamily class provides an abstraction for functions that represent subtraction.
	/// </summary>
	///
	public class FnSubFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.SubFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.SubFamilyName;

        /// <summary>
        /// The generic type is open with one parameter, so GenericsCount for this family is 1.
        /// </summary>
        public override System.Type GenericType { get { return typeof(FnSub<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits{ get { return Traits.traitsStandard; } }
    }

	public class FnSub<Result> : Function2<Result, Result, Result>
		where Result : INumeric<Result>
	{
		/// <summary>
		/// This is evaluated on each construction and increments a counter that is shared per
		/// closed generic type.
		/// </summary>
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnSubFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnSub<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                // The display name is the family name followed by the demangled type argument, in
                // the form Name<Type>.
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Result Compute
			(Result x, Result y)
		{
			// The operation is x minus y; Sub returns a new value and leaves x unchanged.
			return x.Sub(y);
		}
	}

	/// <summary>
	/// The FnSumFamily provides an abstraction for functions named "Sum" that compute the "Sum" of a sequences.
	/// </summary>
	///
	public class FnSumFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.SumFamilyId);

		// Define the Function Family Name.
		static string mName = Resource.SumFamilyName;

		public override System.Type GenericType { get { return typeof(FnSum<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

		public override Traits Traits { get { return Traits.traitsOpenArity; } }
	}

	public class FnSum<Result> : FunctionN<Result, Result>
		where Result : INumeric<Result>, new()
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnSumFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnSum<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Result Compute(IEnumerable<Result> args)
		{
			// With no arguments the sum is the default-constructed value, 0.0 for Real, not an
			// error.
			Result result = new Result();
			// AddIn accumulates into result in place; using Add here would leave result unchanged.
			foreach (Result arg in args)
				result.AddIn(arg);
			return result;
		}
	}

	/// <summary>
	/// The FnAverageFamily provides an abstraction for functions named "Average" that compute the "Average" of a sequences.
	/// </summary>
	///
	public class FnAverageFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.AverageFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.AverageFamilyName;

        public override System.Type GenericType { get { return typeof(FnAverage<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits{ get { return Traits.traitsOpenArity; } }
	}

	public class FnAverage<Result> : FunctionN<Result, Result>
		where Result : IContinuous<Result>, new()
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnAverageFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnAverage<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Result Compute(IEnumerable<Result> args)
		{
			// The sum starts from the type's default-constructed value, which is 0.0 for Real.
			Result result = new Result();
			foreach (Result arg in args) result.AddIn(arg);
			// args is enumerated again to count it. With no arguments this is 0/0, which gives NaN
			// for Real.
			return result.DivideByScalar(args.Count());
		}
	}

	/// <summary>
	/// The FnStddevFamily provides an abstraction for functions named "Stddev" that compute the std deviation "Stddev" of a sequences.
	/// </summary>
	///
	public class FnStddevFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.StddevFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.StddevFamilyName;

        public override System.Type GenericType { get { return typeof(FnStddev<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits{ get { return Traits.traitsOpenArity; } }
	}

	public class FnStddev<Result> : FunctionN<Result, Result>
		where Result : IContinuous<Result>, System.IComparable<Result>, new()
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnStddevFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnStddev<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Result Compute(IEnumerable<Result> args)
		{
            // This is the population deviation, sqrt(mean of squares minus square of mean). For 2
            // and 4: the sum is 6, the sum of squares is 20, the mean is 3 and its square is 9,
            // and 20/2 - 9 = 1, so the result is 1.
            Result sum = new Result();
            Result sqsum = new Result();
            // Power(2) builds a new value, so squaring never changes the argument that AddIn just
            // added.
            foreach (Result arg in args)
            {
                sum.AddIn(arg);
                sqsum.AddIn(arg.Power(2));
            }
            // The return value is discarded, so this step relies on DivideByScalar changing sum in
            // place, as Real does.
            sum.DivideByScalar(args.Count());
            // Power returns a new value, so avg holds the square of the mean and sum itself is not
            // squared.
            Result avg = sum.Power(2);
            sqsum.DivideByScalar(args.Count());
            // Rounding can make the mean of squares fall just below the square of the mean when all
            // inputs are equal; the difference is then taken as zero, so Sqrt gives 0 and not NaN.
            Result result = (sqsum.CompareTo(avg) < 0 ? avg : sqsum).Sub(avg);
            return result.Sqrt();
        }
	}

	/// <summary>
	/// The FnMinFamily class provides an abstraction for a function named "Min" that determines min of value.
	/// </summary>
	///
	public class FnMinFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.MinFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.MinFamilyName;

        public override System.Type GenericType { get { return typeof(FnMin<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

		public override Traits Traits { get { return Traits.traitsOpenArity; } }
	}

	public class FnMin<Result> : FunctionN<Result, Result>
		where Result : System.IComparable<Result>
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnMinFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnMin<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

        public override Result Compute(IEnumerable<Result> args)
		{
			// First throws InvalidOperationException on an empty argument list, so a Min node
			// needs at least one pin.
			Result currentmin = args.First ();
			foreach (Result arg in args)
			{
				// Any positive result means arg is smaller; on a tie the earlier argument is kept.
				if (currentmin.CompareTo(arg) > 0) currentmin = arg;
			}
			return currentmin;
		}
	}

	/// <summary>
	/// The FnMaxFamily class provides an abstraction for a function named "Max" that determines max of value.
	/// </summary>
	///
	public class FnMaxFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.MaxFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.MaxFamilyName;

        public override System.Type GenericType { get { return typeof(FnMax<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits{ get { return Traits.traitsOpenArity; } }
	}

	public class FnMax<Result> : FunctionN<Result, Result>
		where Result : System.IComparable<Result>
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnMaxFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnMax<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

        public override Result Compute(IEnumerable<Result> args)
		{
			// An empty argument list throws InvalidOperationException here, as it does for Min.
			Result currentmax = args.First ();
			foreach (Result arg in args)
			{
				// Any negative result means arg is larger; on a tie the earliest maximum is kept.
				if (currentmax.CompareTo(arg) < 0) currentmax = arg;
			}
			return currentmax;
		}
	}

	public class FnAggregateFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.AggregateFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.AggregateFamilyName;

        public override System.Type GenericType { get { return typeof(FnAggregate<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits { get { return Traits.traitsOpenArity; } }
    }

	public class FnAggregate<Result>
		: FunctionN<Result[], Result>
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnAggregateFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnAggregate<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Result[] Compute(IEnumerable<Result> args)
		{
			// The array is a snapshot in pin order, taken once per cache cycle.
			return args.ToArray();
		}
	}

	public class FnIndexFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.IndexFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.IndexFamilyName;

        public override System.Type GenericType { get { return typeof(FnIndex<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits{ get { return Traits.traitsStandard; } }
	}

	public class FnIndex<Result>
		: Function2<Result, Result[], Int>
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnIndexFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnIndex<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Result Compute(Result[] array, Int index)
		{
			// The index is zero-based; a value outside 0..Length-1 throws
			// IndexOutOfRangeException.
			return array[index.Value];
		}
	}

	public class FnLengthFamily : FunctionFamily
	{
        // Unique GUID of the family.
        static System.Guid mId = new Guid(Resource.LengthFamilyId);

        // Define the Function Family Name.
        static string mName = Resource.LengthFamilyName;

        public override System.Type GenericType { get { return typeof(FnLength<>); } }

		public override System.Guid Id { get { return mId; } }

		public override string Name { get { return mName; } }

        public override Traits Traits{ get { return Traits.traitsStandard; } }
	}

	public class FnLength<Result>
		: Function1<Int, Result[]>
	{
		private int instance = ++mInstanceId;

		// Instantiate Function Family.
		static IFunctionFamily family = new FnLengthFamily();

		// A counter to differentiate specialized instances.
		static int mInstanceId = 0;

		// Define unique Id.
		static Guid mId = GuidUtil.Variation(family.Id, typeof(FnLength<Result>));

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public override IFunctionFamily Family
		{
			get
			{
				return family;
			}
		}

		public override Guid Id
		{
			get
			{
				return mId;
			}
		}

		public override int Instance
		{
			get
			{
				return instance;
			}
		}

		public override string Name
		{
			get
			{
                return string.Format("{0}<{1}>", family.Name, TypeDeMangler.DeMangle(typeof(Result)));
            }
		}

		public override Int Compute(Result[] array)
		{
			// The count comes from the collected array, so for an Aggregate source it equals the
			// number of its pins.
			return new Int(array.Length);
		}
	}

	public class Real : IContinuous<Real>, INumeric<Real>, System.IComparable<Real>, IConvertTo<Int>
    {
		/// <summary>
		/// The field is mutable: the In-suffixed and scalar methods change it in place and return
		/// this for chaining.
		/// </summary>
		private double value = 0.0;

		public Real() { }
		public Real(double value) { this.value = value; }

		public double Value { get { return value; } }

        // IConvertTo<Int>
		public void ConvertTo(out Int value) { value = new Int((int)this.value); }

		// INumeric<Real>
		public Real AddIn(Real value) { this.value += value.value; return this; }
		/// <summary>
		/// Add, Sub, Negative, Power and Sqrt return new instances, whereas AddIn, SubFrom and the
		/// scalar methods change this one.
		/// </summary>
		public Real Add(Real value) { return new Real(this.value + value.value); }
		public Real SubFrom(Real value) { this.value -= value.value; return this; }
		public Real Sub(Real value) { return new Real(this.value - value.value); }
		/// <summary>
		/// Dividing by zero follows IEEE rules: a nonzero value becomes an infinity and 0.0 becomes
		/// NaN, with no exception.
		/// </summary>
		public Real DivideByScalar(double value) { this.value /= (value); return this; }
		public Real MultiplyByScalar(double value) { this.value *= (value); return this;}
		public Real Negative() { return new Real(-value); }
        public Real Power(int val) { return new Real(Math.Pow(value, (double)val)); }
        public Real Sqrt() { return new Real(Math.Sqrt(value)); }

		// IComparable<Real>
		public int CompareTo(Real other) { return value == other.value ? 0 : value < other.value ? -1 : 1; }

		/// <summary>
		/// Acos(-1) yields pi at double precision.
		/// </summary>
		public static Real pi() { return new Real(Math.Acos(-1)); }
		public static Real e() { return new Real(Math.Exp(1)); }
	}

	/// <summary>
	/// The Traits class provides a type for describing the properties of a function,
	/// that are important for code generation.
	/// </summary>
	///
	public struct Traits
	{
		/// <summary>
		/// If bVariableArity is false, the function has a fixed arity,
		/// and the arity is given by other definitive traits.
		/// </summary>
		///
		public bool bVariableArity;

		/// <summary>
		/// If bSequential is true, the function's arguments are a sequences.
		/// </summary>
		///
		public bool bSequential;

		/// <summary>
		/// Defines a function whose arguments are all non-sequential.
		/// </summary>
		///
		public static Traits traitsStandard = new Traits() { bVariableArity = false, bSequential = false };

		/// <summary>
		/// Defines a function whose arguments are sequential.
		/// </summary>
		///
		public static Traits traitsSequential = new Traits() { bVariableArity = false, bSequential = true };

		/// <summary>
		/// Defines a function whose arity is variable (open).
		/// </summary>
		///
		public static Traits traitsOpenArity = new Traits() { bVariableArity = true, bSequential = false };
	}

	/// <summary>
	/// The FunctionFamily class provides a base for implementing the abstraction used
	/// for a collection of functions, such as constants, functions, and variables, i.e. an open Polymorphic function.
	/// </summary>
	///
	public abstract class FunctionFamily : IFunctionFamily, IFunctionInfo
	{
		// Return the family's Id.
		public abstract System.Guid Id { get; }

		// Return the family's Name.
		public abstract string Name { get; }

		// Return the family's Traits.
		public abstract Traits Traits { get; }

        // Return the family's GenericType:
        public abstract System.Type GenericType { get; }

        // Return the number of unspecified generic types.
        public int GenericsCount { get { return GenericType.GetGenericArguments().Count(); } }
    }

	/// <summary>
	/// The Function0 class provides a base for implementing the following
	/// kind of function in the algebra of functions:
	///
	/// 	function F()
	///
	/// That is, it implements closed (zero-argument) function F taking no arguments.
	/// </summary>
	///
	public abstract class Function0<Result> : IFunction, IResult<Result>, IValue<Result>
	{
		private Provider<Result> _Value;
		public Provider<Result> Value { get { return _Value; } set { _Value = value; } }

		/// <summary>
		/// A node counts as ready only once a provider is attached; Compute would otherwise invoke
		/// a null delegate.
		/// </summary>
		public bool Valid() { return Value != null; }

		// if (bComputed == true) result holds the last computed value.
		private bool bComputed = false;
		private Result result;

		// Return a type based signature of the function.
		public Signature Signature { get { return signature; } }

		// Return the function's traits.
		public Traits Traits { get { return Traits.traitsStandard; } }

		// Resets any state so that next call to Get() recomputes the value of the function.
		public void Reset() { bComputed = false; result = default(Result); }

		// Return the value of the function.
		// If bComputed == true, return the cached result.
		// else compute the result, cache it, and return it.
		public Result Get()
		{
			// The cache stays until Reset is called, so a changed provider is not seen by later
			// Get calls until then.
			if (!bComputed)
			{
				result = Compute();
				bComputed = true;
			}
			return result;
		}
		string IResult.Name
		{
			get
			{
				return Family.Name;
			}
		}

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public abstract IFunctionFamily Family { get; }

		public abstract System.Guid Id { get; }

		public abstract string Name { get; }

		/// <summary>
		/// Compute calls the provider on every use; only Get caches the result.
		/// </summary>
		public Result Compute() { return Value(); }

		// Every function knows its instance number which when combined
		// with its type can produce a unique ID.
		// Every function knows its type.
		public abstract int Instance { get; }

		// signature:
		private static Signature signature = new Signature()
		{ tyReturn = typeof(Result), tyArgs = new Type[] { } };
	}

	/// <summary>
	/// The Function1 class provides a base for implementing the following
	/// kind of function in the algebra of functions:
	///
	/// 	function F(x)
	///
	/// That is, it implements a unary (one argument) function F taking one argument, x.
	/// </summary>
	///
	///
	public abstract class Function1<Result, Arg1>
		: IFunction, IResult<Result>, IConnector
	{
		public IResult<Arg1> arg1 { get; set; }

		/// <summary>
		/// Subclasses see the upstream value already evaluated, never the upstream node itself.
		/// </summary>
		public abstract Result Compute(Arg1 arg1);

		// IConnector:
		int IConnector.Count { get { return 1; } }

		// IConnector:
		string IConnector.Name(int index)
		{
			return pinNames[index];
		}

		// IConnector:
		public IResult this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return arg1;
					default: throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (index)
				{
					// A value of the wrong result type is stored as null by the 'as' cast, which
					// makes Valid return false instead of throwing here.
					case 0: arg1 = value as IResult<Arg1>; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		// IResult:
		public bool Valid() { return arg1 != null; }

		// IFunction:
		public Signature Signature { get { return signature; } }

		// IFunction:
		public Traits Traits { get { return Traits.traitsStandard; } }

		// Resets any state so that next call to Get() recomputes the value of the function.
		public void Reset() { bComputed = false; result = default(Result); }

		// Return the value of the function.
		// If bComputed == true, return the cached result.
		// else compute the result, cache it, and return it.
		public Result Get()
		{
			// Upstream Get is called only on a cache miss, so an upstream Reset has no effect here
			// until this node is also Reset.
			if (!bComputed)
			{
				result = Compute(arg1.Get());
				bComputed = true;
			}
			return result;
		}
		string IResult.Name
		{
			get
			{
				return Family.Name;
			}
		}

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public abstract IFunctionFamily Family { get; }

		public abstract System.Guid Id { get; }

		public abstract string Name { get; }

		// Every function knows its instance number which when combined
		// with its type can produce a unique ID.
		// Every function knows its type.
		public abstract int Instance { get; }

		// if (bComputed == true) result holds the last computed value.
		private bool bComputed = false;
		private Result result;

		// pinNames:
		private static string[] pinNames = new string[] { "argument1" };

		// signature:
		private static Signature signature = new Signature()
		{ tyReturn = typeof(Result), tyArgs = new Type[] { typeof(Arg1) } };
	}

	/// <summary>
	/// The Function2 class provides a base for implementing the following
	/// kind of function in the algebra of functions:
	///
	/// 	function F(x, y)
	///
	/// That is, it implements a binary (two argument) function F taking two arguments, x and y.
	/// </summary>
	///
	///
	public abstract class Function2<Result, Arg1, Arg2>
		: IFunction, IResult<Result>, IConnector
	{
		public IResult<Arg1> arg1 { get; set; }
		public IResult<Arg2> arg2 { get; set; }

		public abstract Result Compute(Arg1 arg1, Arg2 arg2);

		// IConnector:
		int IConnector.Count { get { return 2; } }

		// IConnector:
		string IConnector.Name(int index)
		{
			return pinNames[index];
		}

		// IConnector:
		public IResult this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return arg1;
					case 1: return arg2;
					default: throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (index)
				{
					// A mismatched type leaves the pin null rather than failing; Valid then
					// reports the node as unconnected.
					case 0: arg1 = value as IResult<Arg1>; break;
					case 1: arg2 = value as IResult<Arg2>; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		// IResult:
		public bool Valid() { return arg1 != null && arg2 != null; }

		// IFunction:
		public Signature Signature { get { return signature; } }

		// IFunction:
		public Traits Traits { get { return Traits.traitsStandard; } }

		// Resets any state so that next call to Get() recomputes the value of the function.
		public void Reset() { bComputed = false; result = default(Result); }

		// Return the value of the function.
		// If bComputed == true, return the cached result.
		// else compute the result, cache it, and return it.
		public Result Get()
		{
			// Arguments are fetched left to right, so arg1's upstream is evaluated before arg2's.
			if (!bComputed)
			{
				result = Compute(arg1.Get(), arg2.Get());
				bComputed = true;
			}
			return result;
		}
		string IResult.Name
		{
			get
			{
				return Family.Name;
			}
		}

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		public abstract IFunctionFamily Family { get; }

		public abstract System.Guid Id { get; }

		public abstract string Name { get; }

		// Every function knows its instance number which when combined
		// with its type can produce a unique ID.
		// Every function knows its type.
		public abstract int Instance { get; }

		// if (bComputed == true) result holds the last computed value.
		private bool bComputed = false;
		private Result result;

		// pinNames:
		private static string[] pinNames = new string[] { "argument1", "argument2" };

		// signature:
		private static Signature signature = new Signature()
		{ tyReturn = typeof(Result), tyArgs = new Type[] { typeof(Arg1), typeof(Arg2) } };
	}

	/// <summary>
	/// The Function3 class provides a base for implementing the following
	/// kind of function in the algebra of functions:
	///
	/// 	function F(x, y, z)
	///
	/// That is, it implements a three-argument function F taking three arguments, x, y, z.
	/// </summary>
	///
	///
	public abstract class Function3<Result, Arg1, Arg2, Arg3>
		: IFunction, IResult<Result>, IConnector
	{
		public IResult<Arg1> arg1 { get; set; }
		public IResult<Arg2> arg2 { get; set; }
		public IResult<Arg3> arg3 { get; set; }

		public abstract Result Compute(Arg1 arg1, Arg2 arg2, Arg3 arg3);

		// IConnector:
		int IConnector.Count { get { return 3; } }

		// IConnector:
		string IConnector.Name(int index)
		{
			return pinNames[index];
		}

		// IConnector:
		public IResult this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return arg1;
					case 1: return arg2;
					case 2: return arg3;
					default: throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (index)
				{
					// As with the other fixed-arity bases, an incompatible source clears the pin
					// through the 'as' cast.
					case 0: arg1 = value as IResult<Arg1>; break;
					case 1: arg2 = value as IResult<Arg2>; break;
					case 2: arg3 = value as IResult<Arg3>; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		// IResult:
		public bool Valid() { return arg1 != null && arg2 != null && arg3 != null; }

		// IFunction:
		public Signature Signature { get { return signature; } }

		// IFunction:
		public Traits Traits { get { return Traits.traitsStandard; } }

		// Resets any state so that next call to Get() recomputes the value of the function.
		// IResult:
		public void Reset() { bComputed = false; result = default(Result); }

		// Return the value of the function.
		// If bComputed == true, return the cached result.
		// else compute the result, cache it, and return it.
		// IResult:
		public Result Get()
		{
			if (!bComputed)
			{
				// Evaluation order is arg1, arg2, then arg3, and happens only once per Reset.
				result = Compute(arg1.Get(), arg2.Get(), arg3.Get());
				bComputed = true;
			}
			return result;
		}
		string IResult.Name
		{
			get
			{
				return Family.Name;
			}
		}

		// Every function must implement IFunction to supply the
		// following members:

		// Return the Function's Family.
		// IFunction:
		public abstract IFunctionFamily Family { get; }

		// IFunction:
		public abstract System.Guid Id { get; }

		public abstract string Name { get; }

		// IFunction:
		// Every function knows its instance number which when combined
		// with its type can produce a unique ID.
		// Every function knows its type.
		public abstract int Instance { get; }

		// if (bComputed == true) result holds the last computed value.
		private bool bComputed = false;

		private Result result;

		// pinNames:
		private static string[] pinNames = new string[] { "argument1", "argument2", "argument3" };

		// signature:
		private static Signature signature = new Signature()
		{ tyReturn = typeof(Result), tyArgs = new Type[] { typeof(Arg1), typeof(Arg2), typeof(Arg3) } };
	}

	/// <summary>
	/// The FunctionN class provides a base for implementing functions in the algebra of functions.
	/// </summary>
	///
	///
	public abstract class FunctionN<Result, Arg> : IFunction, IResult<Result>, IConnector, IVariableArity<Arg>
	{
		/// <summary>
		/// Pins keep insertion order, and that order is the order Compute receives the values in.
		/// </summary>
		private List<IResult<Arg>> args = new List<IResult<Arg>>();

		public void Add(IResult<Arg> arg) { args.Add(arg); }
		/// <summary>
		/// List.Remove drops only the first matching entry, so a source added twice stays connected
		/// once.
		/// </summary>
		public void Remove(IResult<Arg> arg) { args.Remove(arg); }

		// IConnector:
		int IConnector.Count { get { return args.Count(); } }

		string IConnector.Name(int index)
		{
			// Labels are one-based: index 0 is named "argument1" and index 2 is named "argument3".
			if (index < 0 || args.Count() <= index) throw new IndexOutOfRangeException();
            StringBuilder sb = new StringBuilder();
            sb.Append("argument");
            sb.Append(index+1);
            return sb.ToString();
		}

		// IConnector:
		public IResult this[int index]
		{
			get { return args[index]; }
			// Assigning an incompatible result stores null in the slot, and Get would then fail on
			// that slot.
			set { args[index] = value as IResult<Arg>; }
		}

		// IResult:
		public bool Valid() { return args.Count() != 0; }

		// IFunction:
		public Signature Signature { get { return signature; } }

		// IFunction:
		public Traits Traits { get { return Traits.traitsOpenArity; } }

		// Resets any state so that next call to Get() recomputes the value of the function.
		public void Reset() { bComputed = false; result = default(Result); }

		// Return the value of the function.
		// If bComputed == true, return the cached result.
		// else compute the result, cache it, and return it.
		public Result Get()
		{
			if (!bComputed)
			{
				// Select is lazy, so Compute may enumerate its argument more than once; each pass
				// calls Get on the sources again, which returns their cached values.
				result = Compute(args.Select(arg => arg.Get()));
				bComputed = true;
			}
			return result;
		}
		string IResult.Name
		{
			get
			{
				return Family.Name;
			}
		}
		public abstract IFunctionFamily Family { get; }
		public abstract System.Guid Id { get; }
		public abstract int Instance { get; }
		public abstract string Name { get; }
		public abstract Result Compute(IEnumerable<Arg> args);

		// if (bComputed == true) result holds the last computed value.
		private bool bComputed = false;
		private Result result;

		// signature:
		private static Signature signature = new Signature()
		{ tyReturn = typeof(Result), tyArgs = new Type[] { typeof(Arg) } };
	}

	/// <summary>
	/// The FunctionSequential class provides a base for implementing a function in the
	/// algebra of functions whose arguments are sequential.
	/// </summary>
	///
	///
	public abstract class FunctionSequential<Result, Arg> : IFunction, IResult<Result>, ISequentialArgument<Arg>
	{
		/// <summary>
		/// The source is evaluated immediately and folded into the running state, so the order of
		/// Process calls is the order seen by ProcessArgument.
		/// </summary>
		public void Process(IResult<Arg> arg) { ProcessArgument(arg.Get()); }

		string ISequentialArgument<Arg>.Name { get { return "argument"; } }

		// IResult:
		public bool Valid() { return true; }

		// IFunction:
		public Signature Signature { get { return signature; } }

		// IFunction:
		public Traits Traits { get { return Traits.traitsSequential; } }

		/// <summary>
		/// There is no caching here; every Get recomputes from the state gathered by
		/// ProcessArgument.
		/// </summary>
		public Result Get() { return Compute(); }
		string IResult.Name
		{
			get
			{
				return Family.Name;
			}
		}
		public abstract void Reset();
		public abstract IFunctionFamily Family { get; }
		public abstract System.Guid Id { get; }
		public abstract int Instance { get; }
		public abstract string Name { get; }
		public abstract void ProcessArgument(Arg arg);
		public abstract Result Compute();

		// signature:
		private static Signature signature = new Signature()
		{ tyReturn = typeof(Result), tyArgs = new Type[] { typeof(Arg) } };
	}
}
