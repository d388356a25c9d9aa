/*
 * Static numeric helpers: unit conversion factors, formatting and parsing of degree coordinates,
 * wrapping angles into fixed ranges, signed angle differences, and exponential smoothing that
 * respects the wrap. It also has spherical-Earth geodesy (bearing, haversine distance, Mercator
 * projection), axis rotations, rounding and clamping. There is no mutable state apart from the
 * public constant fields. Most difference helpers end by calling the matching wrap helper, and the
 * distance and projection methods read the Earth radius fields.
 */
using System;
using System.Globalization;
using UnityEngine;


public static class MyMath
{
    /// <summary>
    /// Each factor converts from the first unit to the second by multiplying, e.g. 10 m/s *
    /// MPS2KMPH = 36 km/h.
    /// </summary>
    public static double MPS2KMPH = 3.6;
    public static double KMPH2MPS = 0.277778;
    public static double MPS2MPH = 2.23694;
    public static double MPH2MPS = 0.44704;

    public static double KNOTS2MPS = 0.51444444444;
    public static double MPS2KNOTS = 1.94384449;
    public static double KMPH2MPH = 0.621371192;
    public static double MPH2KMPH = 1.609344;
    public static double KMPH2KNOTS = 0.539956803;
    public static double KNOTS2KMPH = 1.852;
    public static double MPS2FTPMIN = 196.85039370079;
    public static double FTPMIN2MPS = 0.00508;

    public static double M2FT = 3.28084;
    public static double FT2M = 0.3048;

    public static double M2MILES = 0.000621371192; //mile per meter
    public static double MILES2M = 1609.344;

    public static double KM2MILES = 0.621371192;
    public static double MILES2KM = 1.609344;
    public static double M2NM = 0.000539956803;
    public static double NM2M = 1852d;

    public static double MBAR2INHG = 0.0295301;
    public static double INHG2MBAR = 33.8637526;

    public static double DEG2RAD = 0.01745329251;
    public static double RAD2DEG = 57.2957795131;
    public static double ACCELMAG = 9.80665;

    /// <summary>
    /// calculateDistance_m uses the mean radius EARTH_R. lat2y and lon2x use the equatorial radius
    /// EARTH_R_MAX.
    /// </summary>
    public static double EARTH_R = 6.371e6;
    public static double EARTH_R_MAX = 6.378137e6;
    public static double EARTH_R_MIN = 6.3567523142e6;   //radius of earth


    /// <summary>
    /// Each part is truncated, not rounded, and the sign stays only on the degrees, also where
    /// they are 0. For example, 12.5083 gives 12°30'29" and -0.5 gives -0°30'0".
    /// </summary>
    public static String coords_Decimal2DMSStr(Double acoord, bool aUseSpaces)
    {
        int aDegrees, aMinutes, aSeconds;
        String asign = acoord < 0 ? "-" : "";
        // The cast truncates toward zero, so -12.5 gives -12 and Math.Abs below turns the
        // remainder into a positive 30 minutes. The sign is kept separately because -0.5 would
        // otherwise give degrees 0 and lose its sign.
        aDegrees = (int)acoord;
        acoord = Math.Abs(acoord - aDegrees) * 60;
        aMinutes = (int)acoord;
        acoord = Math.Abs(acoord - aMinutes) * 60;
        aSeconds = (int)acoord;

        if (aUseSpaces)
            return String.Format("{0}{1} {2} {3}", asign, Math.Abs(aDegrees), aMinutes, aSeconds);
        else
            return String.Format("{0}{1}°{2}'{3}\"", asign, Math.Abs(aDegrees), aMinutes, aSeconds);
    }

    /// <summary>
    /// Degrees and decimal minutes, the sign on the degrees. For example, 12.5 gives 12°30.000'.
    /// </summary>
    public static String coords_Decimal2DMMStr(Double acoord, bool aUseSpaces)
    {
        int aDegrees;
        double aMinutes;
        String asign = acoord < 0 ? "-" : "";
        aDegrees = (int)acoord;
        aMinutes = Math.Abs(acoord - aDegrees) * 60;


        // The 00.000 format pads minutes to two digits and rounds to three decimals. For example,
        // 12.1 gives minutes 5.99999… and prints as 12°06.000'.
        if (aUseSpaces)
            return String.Format("{0}{1} {2:00.000}", asign, Math.Abs(aDegrees), aMinutes);
        else
            return String.Format("{0}{1}°{2:00.000}'", asign, Math.Abs(aDegrees), aMinutes);
    }

    /// <summary>
    /// Parses strings like "N 12°30'15\"", "-12:30:15" or "12 30 15". All unit marks and spaces
    /// become ':' and commas become decimal points. A leading W, S or '-' makes the result
    /// negative; any other leading non-digit is dropped. Empty input returns 0, and a non-numeric
    /// token throws FormatException.
    /// </summary>
    public static Double coords_Str2Decimal(String acoord)
    {
        int asigno = 1;
        double adegrees = 0, aminutes = 0, aseconds = 0;

        if (acoord.Length <= 0)
            return 0;


        // Doubled marks are replaced before single ones, so each doubled mark becomes one ':'. A
        // trailing ':' only adds an empty last token, which is never parsed when it is the fourth.
        String line = acoord;
        line = line.Replace(",", ".");
        line = line.Replace("``", ":");
        line = line.Replace("''", ":");
        line = line.Replace("\"", ":");
        line = line.Replace("\'", ":");
        line = line.Replace("`", ":");
        line = line.Replace("°", ":");
        line = line.Trim();
        line = line.Replace(": ", ":");
        line = line.Replace(" :", ":");
        line = line.Replace("  ", " ");
        // Trace: "N 12°30'15\"" becomes "N:12:30:15:". The leading N is then dropped with its ':'
        // to give tokens 12, 30, 15 and an empty one, and the result is 12 + 0.5 + 0.0041667 =
        // 12.5041667.
        line = line.Replace(" ", ":");

        if (line.Length <= 0)
            return 0;

        char firstcharacter = line.ToUpper()[0];

        if (!(firstcharacter >= '0' && firstcharacter <= '9'))
        {
            if (firstcharacter == 'W' || firstcharacter == 'S' || firstcharacter == '-')
                asigno = -1;

            line = line.Substring(1).TrimStart(':');
        }

        String[] atokens = line.Split(':');
        if (atokens.Length >= 1)
            adegrees = double.Parse(atokens[0], CultureInfo.InvariantCulture.NumberFormat);
        if (atokens.Length >= 2)
            aminutes = double.Parse(atokens[1], CultureInfo.InvariantCulture.NumberFormat);
        if (atokens.Length >= 3)
            aseconds = double.Parse(atokens[2], CultureInfo.InvariantCulture.NumberFormat);

        // The sign applies to the whole sum, so "-12:30" gives -12.5 and not -11.5.
        return asigno * (adegrees + aminutes / 60 + aseconds / 3600);
    }

    public static double getAltitudeFromPressDiff(double p0, double p)
    {
        // Uses the standard barometric formula form. p and p0 only enter as a ratio, so any common
        // unit works. Equal pressures give 0, and p below p0 gives a positive height.
        return 44330.0 * (1.0 - Math.Pow(p / p0, 0.19029495718363465));
    }

    public static double myRound(double ad, int aDecimalPlaces)
    {
        // Adding ±0.5 before truncating to long rounds halves away from zero. For example, 1.25
        // with 1 place gives 12.5 + 0.5 = 13, which is 1.3, and -1.25 gives -1.3.
        int s = ad > 0 ? 1 : -1;
        int afactor = (int)Math.Pow(10, aDecimalPlaces);

        return (double)((long)(ad * afactor + 0.5 * s)) / afactor;
    }



    /// <summary>
    /// Wraps into [0, 360), one full turn per loop pass. For example, -30 becomes 330 and 720
    /// becomes 0.
    /// </summary>
    public static double fangle_arrange_0_360(double af)
    {
        while (af < 0) af += 360d;
        while (af >= 360) af -= 360d;
        return af;
    }

    public static double fangle_dif_0_360(double af1, double af2)
    {
        while (af2 < af2 - 180) af2 += 360;
        while (af2 >= af2 + 180) af2 -= 360;
        // The result is af1 - af2 wrapped into [0, 360). For example, 10 and 350 give -340, which
        // wraps to 20.
        return MyMath.fangle_arrange_0_360(af1 - af2);
    }

    /// <summary>
    /// Wraps into (-180, 180], so -180 itself becomes 180.
    /// </summary>
    public static double fangle_arrange_m180_p180(double af)
    {
        while (af <= -180.0) af += 360.0;
        while (af > 180.0) af -= 360.0;
        return af;
    }

    /// <summary>
    /// af2 is first moved to within 180 of af1, so the difference takes the short way around. For
    /// example, af1 10 and af2 350: af2 becomes -10 and the result is 20.
    /// </summary>
    public static double fangle_dif_m180_p180(double af1, double af2)
    {
        while (af2 < af1 - 180.0) af2 += 360.0;
        while (af2 > af1 + 180.0) af2 -= 360.0;
        return MyMath.fangle_arrange_m180_p180(af1 - af2);
    }


    public static double fangle_arrange_0_2PI(double af)
    {
        while (af < 0) af += Math.PI * 2d;
        while (af >= Math.PI * 2d) af -= Math.PI * 2d;
        return af;
    }

    /// <summary>
    /// af1 is shifted into [af2, af2 + 2PI), so the result is the counter-wrapped difference in [0,
    /// 2PI).
    /// </summary>
    public static double fangle_dif_0_2PI(double af1, double af2)
    {
        while (af1 < af2) af1 += Math.PI * 2d;
        while (af1 >= af2 + Math.PI * 2d) af1 -= Math.PI * 2d;
        return af1 - af2;
    }

    /// <summary>
    /// The first loop pushes the value above PI and the second brings it back, so the result lands
    /// in (-PI, PI]. For example, 0 goes to 2PI and back to 0.
    /// </summary>
    public static double fangle_arrange_mPI_pPI(double af)
    {
        while (af <= Math.PI) af += Math.PI * 2d;
        while (af > Math.PI) af -= Math.PI * 2d;
        return af;
    }

    public static double fangle_dif_mPI_pPI(double af1, double af2)
    {
        while (af1 < af2) af1 += Math.PI * 2d;
        while (af1 > af2 + Math.PI * 2d) af1 -= Math.PI * 2d;
        return MyMath.fangle_arrange_mPI_pPI(af1 - af2);
    }

    /// <summary>
    /// Inputs are radians, since they go straight into Math.Sin and Math.Cos. This is the spherical
    /// initial-bearing formula, measured clockwise from north and wrapped into [0, 2PI).
    /// </summary>
    public static double getbearing(double alat1, double alon1, double alat2, double alon2)
    {
        double adlon = alon2 - alon1;
        return fangle_arrange_0_2PI(Math.Atan2(
            Math.Sin(adlon) * Math.Cos(alat2),
            Math.Cos(alat1) * Math.Sin(alat2) - Math.Sin(alat1) * Math.Cos(alat2) * Math.Cos(adlon)));
    }

    /// <summary>
    /// Exponential smoothing: acoef 1 returns the new value and 0 returns the old one. For example,
    /// new 10, old 0 and coef 0.2 give 2.
    /// </summary>
    public static double filter_iir(double anewvalue, double aoldvalue, double acoef)
    {
        return acoef * anewvalue + (1 - acoef) * aoldvalue;
    }

    /// <summary>
    /// The old value is first unwrapped to within 180 of the new one. For example, new 10, old 350
    /// and coef 0.5: old becomes -10 and the result is 0, where a plain blend would give 180.
    /// </summary>
    public static double filter_iir_0_360(double anewvalue, double aoldvalue, double acoef)
    {
        while (aoldvalue < anewvalue - 180d) aoldvalue += 360d;
        while (aoldvalue > anewvalue + 180d) aoldvalue -= 360d;
        double aresult = acoef * anewvalue + (1 - acoef) * aoldvalue;
        while (aresult < 0) aresult += 360d;
        while (aresult > 360) aresult -= 360d;
        return aresult;
    }

    /// <summary>
    /// Same as filter_iir_0_360, in radians with a 2PI wrap.
    /// </summary>
    public static double filter_iir_0_2PI(double anewvalue, double aoldvalue, double acoef)
    {
        while (aoldvalue < anewvalue - Math.PI) aoldvalue += 2 * Math.PI;
        while (aoldvalue > anewvalue + Math.PI) aoldvalue -= 2 * Math.PI;
        double aresult = acoef * anewvalue + (1 - acoef) * aoldvalue;
        while (aresult < 0) aresult += 2 * Math.PI;
        while (aresult > 2 * Math.PI) aresult -= 2 * Math.PI;
        return aresult;
    }

    /// <summary>
    /// Same unwrapping as filter_iir_0_360, with the result wrapped into [-180, 180].
    /// </summary>
    public static double filter_iir_m180_p180(double anewvalue, double aoldvalue, double acoef)
    {
        while (aoldvalue < anewvalue - 180) aoldvalue = aoldvalue + 360;
        while (aoldvalue > anewvalue + 180) aoldvalue = aoldvalue - 360;
        double aresult = acoef * anewvalue + (1 - acoef) * aoldvalue;
        while (aresult < -180d) aresult += 360;
        while (aresult > 180d) aresult -= 360;
        return aresult;
    }

    public static double filter_iir_mPI_pPI(double anewvalue, double aoldvalue, double acoef)
    {
        while (aoldvalue < anewvalue - Math.PI) aoldvalue += 2 * Math.PI;
        while (aoldvalue > anewvalue + Math.PI) aoldvalue -= 2 * Math.PI;
        double aresult = acoef * anewvalue + (1 - acoef) * aoldvalue;
        while (aresult < -Math.PI) aresult += 2 * Math.PI;
        while (aresult > Math.PI) aresult -= 2 * Math.PI;
        return aresult;
    }

    /// <summary>
    /// Right-handed rotation about the x axis, angle in radians. rotate_around_gz(1, 0, 0, PI/2)
    /// gives roughly (0, 1, 0).
    /// </summary>
    public static (double, double, double) rotate_around_gx(double ax, double ay, double az, double aangle)
    {
        double sinangle = Math.Sin(aangle);
        double cosangle = Math.Cos(aangle);
        return (ax , cosangle * ay - sinangle * az, sinangle * ay + cosangle * az);
    }

    public static (double, double, double) rotate_around_gy(double ax, double ay, double az, double aangle)
    {
        double sinangle = Math.Sin(aangle);
        double cosangle = Math.Cos(aangle);
        //y axis rotation
        return (cosangle * ax + sinangle * az, ay, -sinangle * ax + cosangle * az);
    }

    public static (double, double, double) rotate_around_gz(double ax, double ay, double az, double aangle)
    {
        double sinangle = Math.Sin(aangle);
        double cosangle = Math.Cos(aangle);
        return (cosangle * ax - sinangle * ay, sinangle * ax + cosangle * ay, az);
    }

    /// <summary>
    /// Haversine great-circle distance on a sphere of radius EARTH_R, with inputs in degrees. One
    /// degree of latitude gives about 111195 m.
    /// </summary>
    public static double calculateDistance_m(double alat1, double alon1, double alat2, double alon2)
    {
        var dLat = (alat2 - alat1) * Math.PI / 180;
        var dLon = (alon2 - alon1) * Math.PI / 180;
        var lt1 = alat1 * Math.PI / 180;
        var lt2 = alat2 * Math.PI / 180;

        var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Sin(dLon / 2) * Math.Sin(dLon / 2) * Math.Cos(lt1) * Math.Cos(lt2);
        var adistance_m = 2d * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)) * MyMath.EARTH_R;

        return adistance_m;
    }

    /// <summary>
    /// Spherical Mercator northing with radius EARTH_R_MAX. It is 0 at the equator and grows
    /// without bound toward ±90, where Tan diverges.
    /// </summary>
    public static double lat2y(double aLat)
    {
        return (Math.Log(Math.Tan(Math.PI / 4d + aLat * (Math.PI / 180d) / 2d)) * MyMath.EARTH_R_MAX);
    }

    public static double lon2x(double aLong)
    {
        // Mercator easting: lon2x(180) is PI * EARTH_R_MAX, about 20037508 m.
        return (((aLong) * (Math.PI / 180d)) * MyMath.EARTH_R_MAX);
    }

    public static double limit_range(double avalue, double amin, double amax)
    {
        if (avalue < amin) return amin;
        if (avalue > amax) return amax;
        return avalue;
    }


}
