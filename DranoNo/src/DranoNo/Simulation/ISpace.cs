/*
 * Axis-aligned bounds of a three-dimensional space, each axis given as a minimum and a maximum.
 */
using System;

namespace DranoNo.Simulation
{
    public interface ISpace
    {
        Double XMin { get; set; }
        Double XMax { get; set; }
        Double YMin { get; set; }
        Double YMax { get; set; }
        Double ZMin { get; set; }
        Double ZMax { get; set; }
    };
}
