using System;
using System.Globalization;
using UnityEngine;

namespace Biblioteca_TALVATEC
{
    public static class Biblioteca_Utilidades
    {
        /// <summary>
        /// The value mapped linearly from [de_min, de_max] onto [para_min, para_max], not clamped.
        /// </summary>
        public static float map(float valor, float de_min, float de_max, float para_min, float para_max)
        {
            return para_min + (valor - de_min) * (para_max - para_min) / (de_max - de_min);
        }
    }
}

namespace Biblioteca_VDE
{
    public static class Biblioteca_Utilidades
    {
        private const float metros_por_minuto = 1852f;

        /// <summary>
        /// The chart position of a scene point, +z north and +x east of (x_origem, z_origem), which lies
        /// at lat_base, long_base for the selected locality. [0] is in degrees and minutes with hemisphere
        /// letters; [1] is "lat,long" in decimal degrees with '.' as the decimal point.
        /// </summary>
        public static string[] converter_xz_Lat_Long(Vector3 posicao, float x_origem, float z_origem, float lat_base, float long_base, int localidade)
        {
            double lat = lat_base + (posicao.z - z_origem) / metros_por_minuto / 60.0;
            // A minute of longitude shrinks with the cosine of the latitude.
            double lon = long_base + (posicao.x - x_origem) / (metros_por_minuto * Math.Cos(lat * Math.PI / 180.0)) / 60.0;

            string graus = graus_minutos(lat, "00", lat < 0 ? "S" : "N") + " " + graus_minutos(lon, "000", lon < 0 ? "W" : "E");
            string decimais = lat.ToString("0.000000", CultureInfo.InvariantCulture) + "," + lon.ToString("0.000000", CultureInfo.InvariantCulture);
            return new string[] { graus, decimais };
        }

        private static string graus_minutos(double valor, string formato_graus, string hemisferio)
        {
            double absoluto = Math.Abs(valor);
            int graus = (int)absoluto;
            double minutos = (absoluto - graus) * 60.0;
            return graus.ToString(formato_graus, CultureInfo.InvariantCulture) + "°" + minutos.ToString("00.000", CultureInfo.InvariantCulture) + "'" + hemisferio;
        }
    }
}
