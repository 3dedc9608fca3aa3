using System.Collections.Generic;
using UnityEngine;
using Biblioteca_TALVATEC;

/// <summary>
/// V2: Polar Coordinate Raycast Radar Sweep Engine
/// Simulates real antenna radiation pattern via multi-sub-ray fan beams.
/// </summary>
public class PolarRadarSweep : MonoBehaviour
{
	[Header("Antenna Pattern")]
	[Tooltip("Horizontal beamwidth in degrees (-3dB). Typical: 0.95° (8ft), 1.2° (6ft), 1.9° (4ft)")]
	[Range(0.5f, 5f)]
	public float horizontalBeamwidth = 2.39f;

	[Tooltip("Vertical beamwidth in degrees (-3dB). Typical: 22-25° for marine X-band")]
	[Range(10f, 40f)]
	public float verticalBeamwidth = 13f;

	[Tooltip("Antenna rotation speed in RPM. Typical: 24-48 RPM")]
	[Range(12f, 60f)]
	public int antennaRPM = 24;

	[Header("Pulse & Resolution")]
	[Tooltip("Radar pulse length in meters. Short pulse ~15m, Long pulse ~150m")]
	[Range(5f, 200f)]
	public float pulseLength = 27f;

	[Tooltip("Number of sub-rays per azimuth bearing (horizontal fan density)")]
	[Range(3, 15)]
	public int azimuthSubRays = 7;

	[Tooltip("Number of elevation sub-rays (vertical fan density)")]
	[Range(3, 11)]
	public int elevationSubRays = 5;

	[Header("Echo Rendering")]
	[Tooltip("Maximum azimuth echo extent as fraction of display radius (safety clamp)")]
	[Range(0.05f, 0.25f)]
	public float maxAzimuthExtentFraction = 0.169f;

	[Tooltip("Minimum echo size in pixels (for very close targets)")]
	[Range(1, 4)]
	public int minEchoSizePx = 1;

	[Header("Anti-Clutter")]
	[Tooltip("Sea clutter intensity (0 = calm, 1 = heavy seas)")]
	[Range(0f, 1f)]
	public float seaClutterIntensity = 0.65f;

	[Tooltip("Sea clutter max range in meters")]
	public float seaClutterRange = 3000f;

	[Tooltip("Rain anti-clutter (0 = OFF, 1 = max). Narrows the effective beamwidth and raises the echo threshold, suppressing diffuse returns like rain cells while preserving hard targets.")]
	[Range(0f, 1f)]
	public float rainAntiClutter = 0f;

	[Header("Gain & Noise")]
	[Tooltip("Overall gain multiplier (maps to the Gain knob). Sweet spot 0.05-0.25; above 0.25 saturates.")]
	[Range(0f, 0.5f)]
	public float gainMultiplier = 0.15f;

	[Tooltip("Base noise probability per pixel per full sweep. Gain multiplies this — turning gain up raises the visible noise floor.")]
	[Range(0f, 0.01f)]
	public float baseNoiseProbability = 0.005f;

	[Tooltip("STC (Sensitivity Time Control) - reduces near-range saturation")]
	[Range(0f, 1f)]
	public float stcLevel = 0.478f;

	[Header("Sidelobe Ghost Echoes")]
	[Tooltip("Liga/desliga o efeito de ecos falsos globalmente")]
	public bool sidelobeEnabled = true;

	[Tooltip("Alcance máximo de ocorrência em metros (1 NM = 1852m)")]
	public float sidelobeMaxRange = 1852f;

	[Tooltip("Tamanho mínimo do alvo em metros para gerar o efeito (abaixo disso: nada)")]
	public float sidelobeMinSize = 60f;

	[Tooltip("Tamanho do alvo em metros para a força do fator f_tam saturar em 1")]
	public float sidelobeFullSize = 150f;

	[Tooltip("Estreitamento do pico de intensidade no través")]
	public float aspectSharpness = 8f;

	[Tooltip("Amplitude do 1º par de ecos falsos em relação ao eco verdadeiro")]
	public float sidelobeLevel = 0.5f;

	[Tooltip("Decaimento geométrico por par ao longo do arco secundário")]
	public float sidelobeDecay = 0.75f;

	[Tooltip("Passo angular entre pares adjacentes em graus")]
	public float lobeSpacingDeg = 6f;

	[Tooltip("Número máximo de pares de lóbulos secundários (largura máxima do arco)")]
	public int maxSidelobePairs = 6;

	[Tooltip("Joelho de corte do ganho abaixo do qual o efeito cessa completamente")]
	public float sidelobeGainKnee = 0.08f;

	[Tooltip("Probabilidade base para o efeito de cintilação respirante do arco")]
	public float sidelobeProb = 0.85f;

	[Tooltip("Peso de atenuação/supressão imposto pelo controle A/C Rain")]
	public float rainSuppressK = 0.8f;

	[Tooltip("Raio máximo em metros para associar o hit ao modelo 3D do navio NPC")]
	public float associationRadius = 300f;

	private Raycast_Radar_Script radarScript;
	private Camera mainCamera;
	private RectTransform canvasRect;

	// Antenna pattern state
	private float sigmaH;
	private float sigmaV;
	private float[] lobeH;
	private float[] lobeV;

	private float currentBearing = 0f;
	private float degreesPerSecond = 0f;

	// Per-bearing pixel set, cleared at the start of each bearing.
	private HashSet<int> paintedPixels = new HashSet<int>();

	// ================================================================
	// INITIALIZATION
	// ================================================================

	private void Awake()
	{
		radarScript = GetComponent<Raycast_Radar_Script>();
		CarregarConfiguracoes();
	}

	private void Start()
	{
		mainCamera = radarScript.main_camera;
		canvasRect = radarScript.canvas_1.GetComponent<RectTransform>();
		// This runs after Awake has loaded radar.dat, so the lobe tables use the file values.
		// Changing beamwidths, sub-ray counts or antennaRPM later takes effect only after calling
		// this again. ExecuteSweep indexes lobeH and lobeV by the current sub-ray counts.
		RecalculateAntennaPattern();
	}

	/// <summary>
	/// Reads "key;value" lines from radar.dat relative to the working directory. Lines without ';'
	/// and unknown keys are ignored. Only the text before the second ';' is read as the value. A
	/// repeated key keeps its last value. If reading throws, values applied before the exception
	/// stay.
	/// </summary>
	private void CarregarConfiguracoes()
	{
		string caminhoRadarDat = "radar.dat";
		if (System.IO.File.Exists(caminhoRadarDat))
		{
			try
			{
				string[] linhas = System.IO.File.ReadAllLines(caminhoRadarDat);
				foreach (string linha in linhas)
				{
					if (string.IsNullOrWhiteSpace(linha) || !linha.Contains(";")) continue;
					string[] partes = linha.Split(';');
					string chave = partes[0].Trim();
					// Commas become dots so that "2,39" parses as 2.39 under the invariant
					// culture. Integer keys parse with the current culture instead.
					string valor = partes[1].Trim().Replace(",", ".");

					switch (chave)
					{
					case "usarPolar":
						if (bool.TryParse(valor, out bool result)) radarScript.usarVarreduraV2 = result;
						break;
					case "horizontalBeamwidth":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out horizontalBeamwidth);
						break;
					case "verticalBeamwidth":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out verticalBeamwidth);
						break;
					case "antennaRPM":
						int.TryParse(valor, out antennaRPM);
						break;
					case "pulseLength":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pulseLength);
						break;
					case "azimuthSubRays":
						int.TryParse(valor, out azimuthSubRays);
						break;
					case "elevationSubRays":
						int.TryParse(valor, out elevationSubRays);
						break;
					case "maxAzimuthExtentFraction":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out maxAzimuthExtentFraction);
						break;
					case "minEchoSizePx":
						int.TryParse(valor, out minEchoSizePx);
						break;
					case "seaClutterIntensity":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out seaClutterIntensity);
						break;
					case "seaClutterRange":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out seaClutterRange);
						break;
					case "rainAntiClutter":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out rainAntiClutter);
						break;
					case "gainMultiplier":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out gainMultiplier);
						break;
					case "baseNoiseProbability":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out baseNoiseProbability);
						break;
					case "stcLevel":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out stcLevel);
						break;
					case "sidelobeEnabled":
						bool.TryParse(valor, out sidelobeEnabled);
						break;
					case "sidelobeMaxRange":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeMaxRange);
						break;
					case "sidelobeMinSize":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeMinSize);
						break;
					case "sidelobeFullSize":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeFullSize);
						break;
					case "aspectSharpness":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out aspectSharpness);
						break;
					case "sidelobeLevel":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeLevel);
						break;
					case "sidelobeDecay":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeDecay);
						break;
					case "lobeSpacingDeg":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out lobeSpacingDeg);
						break;
					case "maxSidelobePairs":
						int.TryParse(valor, out maxSidelobePairs);
						break;
					case "sidelobeGainKnee":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeGainKnee);
						break;
					case "sidelobeProb":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out sidelobeProb);
						break;
					case "rainSuppressK":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out rainSuppressK);
						break;
					case "associationRadius":
						float.TryParse(valor, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out associationRadius);
						break;
					}
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError("Erro ao ler radar.dat: " + e.Message);
			}
		}
	}

	/// <summary>
	/// Pre-computes Gaussian antenna pattern weights for all sub-rays.
	/// </summary>
	public void RecalculateAntennaPattern()
	{
		// Gaussian sigma from the -3 dB beamwidth (FWHM / 2.355)
		sigmaH = (horizontalBeamwidth * Mathf.Deg2Rad) / 2.355f;
		sigmaV = (verticalBeamwidth * Mathf.Deg2Rad) / 2.355f;

		// 360° per revolution / 60 s = 6. At 24 RPM that is 144°/s, or 2.4° per frame at 60 fps.
		degreesPerSecond = antennaRPM * 6f;

		// Precompute 1D Gaussian weights for each sub-ray
		lobeH = new float[azimuthSubRays];
		// At least 2 sub-rays are needed for this step. With the default 7 rays over 2.39° the
		// step is 0.398°, and offsets run from -1.195° to +1.195°. Because sigma is FWHM/2.355,
		// the outermost rays get a weight of exp(-0.693) = 0.5.
		float stepH = horizontalBeamwidth / (azimuthSubRays - 1);
		for (int i = 0; i < azimuthSubRays; i++)
		{
			float angleOffset = (-horizontalBeamwidth / 2f) + (i * stepH);
			float w = angleOffset * Mathf.Deg2Rad;
			lobeH[i] = Mathf.Exp(-(w * w) / (2f * sigmaH * sigmaH));
		}

		lobeV = new float[elevationSubRays];
		float stepV = verticalBeamwidth / (elevationSubRays - 1);
		for (int i = 0; i < elevationSubRays; i++)
		{
			float angleOffset = (-verticalBeamwidth / 2f) + (i * stepV);
			float w = angleOffset * Mathf.Deg2Rad;
			lobeV[i] = Mathf.Exp(-(w * w) / (2f * sigmaV * sigmaV));
		}
	}

	// ================================================================
	// MAIN EXECUTION — called from Raycast_Radar_Script.Update()
	// ================================================================

	/// <summary>
	/// Executes one frame of radar sweep. Paints echoes into the primary pixelBuffer.
	/// Each azimuth bearing casts multiple sub-rays through the antenna fan.
	/// </summary>
	public float ExecuteSweep(Color32[] pixelBuffer, int imgWidth, int imgHeight, Color32 radarColor)
	{
		// In stand-by the bearing does not advance and nothing is painted.
		if (radarScript.stand_by) return currentBearing;

		// Sync anti-clutter controls from the radar UI. Sea is direct 0-1;
		// rain level is the selected rain 0-3 -> 0-1.
		seaClutterIntensity = Mathf.Clamp01(radarScript.waves);
		// Echo threshold normalized over the 1..6000 error range.
		float erroNorm = Mathf.Clamp01((radarScript.erro_prob - 1f) / (6000f - 1f));
		// erroNorm maps erro_prob 1→0 and 6000→1, so 3000.5 gives 0.5. It is used as the sea
		// filter for both clutter and sidelobes. chuva_selecionada 0–3 becomes 0–1, so 2 gives
		// 0.667.
		float rainLevel = Mathf.Clamp(radarScript.chuva_selecionada, 0f, 3f) / 3f;
		// The Rain knob value is divided by 20, so 10 gives 0.5. This line, together with the
		// seaClutterIntensity line above, replaces every frame whatever radar.dat or the setters
		// stored.
		rainAntiClutter = Mathf.Clamp01(radarScript.cluter_rain_float / 20f); // Gain unchanged

		float arcDegrees = degreesPerSecond * Time.deltaTime;
		float startBearing = currentBearing;
		float endBearing = currentBearing + arcDegrees;

		// Raycast layer mask — every layer except layer 8.
		int shipRayMask = ~(1 << 8);

		// Ship center for raycast origin
		Vector3 shipPos3D = radarScript.navio.transform.position;
		// Rays start 10 units above world zero, whatever the ship's own height.
		Vector3 rayOrigin = new Vector3(shipPos3D.x, 10f, shipPos3D.z);

		float offsetX = radarScript.offset_img_x;
		float offsetY = radarScript.offset_img_y;
		Vector3 camRot = mainCamera.transform.eulerAngles;
		float radarRot = camRot.y;
		float camCos = Mathf.Cos(radarRot * Mathf.Deg2Rad);
		float camSin = Mathf.Sin(radarRot * Mathf.Deg2Rad);
		float maxRange = radarScript.range_list[radarScript.range_atual];

		// NPCs in vicinity (for TCP target eligibility + ID lookup)
		var npcList = GetComponent<Geolocalidade_Script>().navios_npc;

		// AIS targets (receive the hit timestamp of their related NPC)
		var aisList = GetComponent<AIS_Script>().alvo_list;

		// Precompute ship pixel position on image (for blob drawing)
		Vector3 shipWorldPos = new Vector3(
			shipPos3D.x + (offsetX * camCos) + (offsetY * camSin),
			0f,
			shipPos3D.z + (offsetY * camCos) + (offsetX * -camSin)
		);
		Vector2 shipVP = mainCamera.WorldToViewportPoint(shipWorldPos);
		int shipPx = (int)Biblioteca_Utilidades.map((shipVP.x - 0.5f) * canvasRect.sizeDelta.x, -800f, 800f, 0f, imgWidth);
		int shipPy = (int)Biblioteca_Utilidades.map((shipVP.y - 0.5f) * canvasRect.sizeDelta.y, -600f, 600f, 0f, imgHeight);

		// ----------------------------------------------------------------
		// AZIMUTH LOOP — each 1° step is one discrete radar bearing
		// ----------------------------------------------------------------
		for (float bearing = startBearing; bearing < endBearing; bearing += 1f)
		{
			// The loop steps in whole degrees from the fractional start bearing. A 2.4° arc
			// therefore samples start, +1 and +2, and the remainder carries into the next frame
			// through currentBearing. endBearing may exceed 360, hence the modulo here.
			float bearingClamped = bearing % 360f;
			paintedPixels.Clear();

			// ----------------------------------------------------------
			// FAN LOOP — cast rays through the antenna's 3D beam
			// ----------------------------------------------------------
			for (int azIdx = 0; azIdx < azimuthSubRays; azIdx++)
			{
				// Azimuth sub-angle within the fan
				float azAngleOffset = (-horizontalBeamwidth / 2f) + (azIdx * (horizontalBeamwidth / (azimuthSubRays - 1)));
				float currentBearingSample = bearingClamped + azAngleOffset;

				// Horizontal lobe weight (pre-computed Gaussian)
				float hWeight = lobeH[azIdx];

				for (int elIdx = 0; elIdx < elevationSubRays; elIdx++)
				{
					// Elevation sub-angle within the fan
					float elAngleOffset = (-verticalBeamwidth / 2f) + (elIdx * (verticalBeamwidth / (elevationSubRays - 1)));

					// Vertical lobe weight
					float vWeight = lobeV[elIdx];

					// 2D beam weight — product of horizontal and vertical patterns
					float beamIntensity = hWeight * vWeight;

					if (beamIntensity < 0.05f) continue;

					// 3D ray direction
					Quaternion elevationRot = Quaternion.Euler(elAngleOffset, currentBearingSample, 0f);
					// Unity pitches positive X angles downward, so the lower half of the fan looks
					// toward the sea. Bearing 0 points along world +Z.
					Vector3 rayDir = elevationRot * Vector3.forward;

					RaycastHit hitInfo;
					if (Physics.Raycast(rayOrigin, rayDir, out hitInfo, 50000f, shipRayMask))
					{
						int hitLayer = hitInfo.transform.gameObject.layer;
						// Physics.Raycast returns only the first hit. A layer-15 collider
						// therefore hides anything behind it for this sub-ray, while layer 8 is
						// not hit at all because of the mask.
						if (hitLayer == 15)
							continue;

						float distanceMeters = hitInfo.distance;
						if (distanceMeters > maxRange * 1.1f) continue;

						// 1/distance² falloff
						float signalStrength = distanceMeters > 100f
							? Mathf.Clamp01((10000f / (distanceMeters * distanceMeters)) * maxRange)
							: 1f;

						// Near-range STC
						float stcAttenuation = stcLevel > 0f && distanceMeters < (maxRange * 0.1f)
							? Mathf.Lerp(1f - stcLevel, 1f, distanceMeters / (maxRange * 0.1f))
							: 1f;

						// signalStrength stays clamped at 1 until 10000/d²·maxRange drops below 1,
						// that is, beyond 100·√maxRange metres. At maxRange 1852 that point is
						// about 4303 m, which is past the 1.1× cut, so every hit there counts at
						// full strength. STC then scales hits inside the first 10% of range, from
						// 1 − stcLevel (0.522 at the default) up to 1.
						float totalIntensity = Mathf.Clamp01(beamIntensity * signalStrength * stcAttenuation);

						// Echo blob center: ray origin + ray direction × hit distance,
						// flattened to sea level.
						Vector3 echoWorld = rayOrigin + rayDir * distanceMeters; echoWorld.y = 0f;
						Vector3 echoWorldPos = new Vector3(
							echoWorld.x + (offsetX * camCos) + (offsetY * camSin),
							0f,
							echoWorld.z + (offsetY * camCos) + (offsetX * -camSin)
						);
						Vector2 echoVP = mainCamera.WorldToViewportPoint(echoWorldPos);
						int echoPx = (int)Biblioteca_Utilidades.map((echoVP.x - 0.5f) * canvasRect.sizeDelta.x, -800f, 800f, 0f, imgWidth);
						int echoPy = (int)Biblioteca_Utilidades.map((echoVP.y - 0.5f) * canvasRect.sizeDelta.y, -600f, 600f, 0f, imgHeight);

						// Hits within 3 px of the image border are dropped entirely. That also
						// skips AIS stamping, Racon/SART handling and sidelobes for them.
						if (echoPx >= 3 && echoPy >= 3 && echoPx < imgWidth - 3 && echoPy < imgHeight - 3)
						{
							// TCP target tracking: any NPC within 300m of THIS echo gets hit stamp
							if (npcList.Count > 0)
							{
								for (int i = 0; i < npcList.Count; i++)
								{
									// This uses a fixed 300 m rather than associationRadius. It
									// stamps every AIS target linked to that NPC with local time,
									// once for each sub-ray hit, so a single bearing can stamp the
									// same target many times.
									if (Vector3.Distance(echoWorld, npcList[i].transform.position) < 300f)
									{
										for (int j = 0; j < aisList.Count; j++)
										{
											Click_Alvo_Script cs = aisList[j].GetComponent<Click_Alvo_Script>();
											if (cs.navio_relacionado == npcList[i])
												cs.tempo_ultimo_hit = System.DateTime.Now;
										}
									}
								}
							}

							// Racon/SART detection (subset, no TCP needed)
if (hitInfo.collider.CompareTag("Racon") || hitInfo.collider.CompareTag("SART"))
								radarScript.ProcessarRaconSart(hitInfo, echoWorld);

							// Direct echo blob
							PaintEchoBlob(pixelBuffer, imgWidth, imgHeight,
								echoPx, echoPy, shipPx, shipPy,
								totalIntensity, radarColor, distanceMeters, maxRange);

// Sidelobe false echo
if (sidelobeEnabled && distanceMeters < sidelobeMaxRange)
{
// This is called once per qualifying sub-ray hit. A target struck by many fan rays gets many
// independent ghost rolls per bearing.
TentarEcoFalso(pixelBuffer, imgWidth, imgHeight,
echoPx, echoPy, shipPx, shipPy,
totalIntensity, radarColor, distanceMeters, maxRange,
echoWorld, rayOrigin, erroNorm, rainAntiClutter, npcList);
}
						}
					}
				}
			}

			// Sea Clutter for this bearing (driven by the waves knob)
			if (seaClutterIntensity > 0f && erroNorm < 1f)
				PaintSeaClutter(pixelBuffer, imgWidth, imgHeight,
					bearingClamped, rayOrigin, maxRange, radarColor, camCos, camSin, offsetX, offsetY, erroNorm);

			// Rain Clutter for this bearing (driven by the chuva selection + Rain knob)
			if (rainLevel > 0f && rainAntiClutter < 1f)
				PaintRainClutter(pixelBuffer, imgWidth, imgHeight,
					bearingClamped, rayOrigin, maxRange, radarColor, camCos, camSin, offsetX, offsetY, rainLevel, rainAntiClutter);
		}

		// ----------------------------------------------------------------
		// NOISE PASS — once per frame, spread across the whole arc
		// ----------------------------------------------------------------
		// Mechanical noise scales with gainMultiplier²: gain 0 drives noise to 0.
		float noiseProbability = baseNoiseProbability * gainMultiplier * gainMultiplier;
		if (noiseProbability > 0f)
			PaintSweepNoise(pixelBuffer, imgWidth, imgHeight,
				radarColor, shipPx, shipPy, startBearing, endBearing, maxRange, noiseProbability, camRot.y);

		// Advance bearing for next frame
		currentBearing = endBearing % 360f;

		// The bearing is kept within [0, 360) between frames.
		return currentBearing;
	}

	// ================================================================
	// ECOS FALSOS DE LÓBULO SECUNDÁRIO
	// ----------------------------------------------------------------
	// Gera um arco simétrico de ecos falsos na mesma distância do alvo.
	// Força escala com tamanho, distância, aspecto do alvo e ganho,
	// e é atenuada pelo filtro de mar e pelo A/C Rain.
	// ================================================================
private void TentarEcoFalso(
	Color32[] buf, int imgW, int imgH,
	int px, int py, int shipPx, int shipPy,
	float rawSignal, Color32 cor,
	float hitDist, float maxRange,
	Vector3 hitWorld, Vector3 radarPos,
	float seaFilter, float rainFilter,
	List<GameObject> npcList)
	{
		// ---------- Lookup dimensões do navio atingido ----------
		// Busca pelo NPC mais próximo do hitWorld, usando associationRadius configurável
		GameObject navioAtingido = null;
		// Picks the NPC nearest to the hit, strictly closer than associationRadius. Null entries
		// are skipped. Hits with no NPC in reach never produce ghosts.
		float melhorDist = associationRadius;
		for (int i = 0; i < npcList.Count; i++)
		{
			if (npcList[i] == null) continue;
			float d = Vector3.Distance(hitWorld, npcList[i].transform.position);
			if (d < melhorDist) { melhorDist = d; navioAtingido = npcList[i]; }
		}
		if (navioAtingido == null) return; // eco veio de ROK ou algo ambiental

		Collider sc = navioAtingido.GetComponentInChildren<Collider>();
		if (sc == null) return;

		Vector3 bb = sc.bounds.size;
		// World-space bounds are axis-aligned. The measured size therefore changes with the NPC's
		// heading, not only its hull length.
		float tamanhoAlvo = Mathf.Max(bb.x, bb.z);

		// ---------- f_tam: quão grande precisa ser o alvo ----------
		float fTam = Mathf.Clamp01(Mathf.InverseLerp(
			sidelobeMinSize, sidelobeFullSize, tamanhoAlvo));
		// Targets up to sidelobeMinSize produce no ghosts. Size ramps linearly to full at
		// sidelobeFullSize, so 105 m gives 0.5.
		if (fTam <= 0f) return;

		// ---------- f_dist: fade com alcance ----------
		float frac = hitDist / sidelobeMaxRange;
		// The quadratic fade gives 0.75 at half of sidelobeMaxRange and 0 at the limit.
		float fDist = 1f - Mathf.Clamp01(frac * frac);

		// ---------- f_ang: aspecto do alvo em relação ao radar ----------
		Vector3 toTarget = hitWorld - radarPos;
		toTarget.y = 0f;
		toTarget.Normalize();

		Vector3 alvoFwd = navioAtingido.transform.forward;
		alvoFwd.y = 0f;
		alvoFwd.Normalize();

		// abs(cos): 1 = bico/ré, 0 = perfeitamente perpendicular à quilha (través)
		float cosAlpha = Mathf.Abs(Vector3.Dot(toTarget, alvoFwd));
		// sin²(alpha) = 1 - cos²(alpha), elevado a sharpness: pico agudo no través
		float fAng = Mathf.Pow(1f - cosAlpha * cosAlpha, aspectSharpness);

		// ---------- f_ganho: cresce suavemente com o ganho acima do joelho ----------
		float fGanho = gainMultiplier < sidelobeGainKnee ? 0f : Mathf.SmoothStep(sidelobeGainKnee, 1f, gainMultiplier);

		// ---------- Força final ----------
		float forcaEco = fTam * fDist * fAng * fGanho
			* (1f - seaFilter)
			* (1f - rainSuppressK * rainFilter);

		// fGanho uses Unity's SmoothStep, which eases from sidelobeGainKnee to 1 with t =
		// gainMultiplier. Gain 0.15 gives 0.08 + 0.92·0.061 ≈ 0.136; below the knee it is 0.
		// fAng is sin²α raised to aspectSharpness, so 45° off the beam gives 0.5⁸ ≈ 0.004. Only
		// near-beam aspects of large, close targets pass this cut.
		if (forcaEco < 0.03f) return;

		// ---------- Geometria: arco no plano do ecrã CRT ----------
		// Eixo: sempre vai do centro do radar (shipPx, shipPy) até o eco atingido.
		float distEcoAoRadar = Mathf.Sqrt((px - shipPx) * (px - shipPx) + (py - shipPy) * (py - shipPy));
		float telaAngle = Mathf.Atan2(py - shipPy, px - shipPx);

		// ---------- Número de pares: controlado pela força do eco ----------
		// Força baixa → 1 par mínimo; força alta → até maxSidelobePairs pares.
		int nPairs = Mathf.Max(1,
			Mathf.RoundToInt(maxSidelobePairs * forcaEco));

		// Randomiza a decisão de CADA ghost
		for (int pairIdx = 1; pairIdx <= nPairs; pairIdx++)
		{
			// Pair amplitude decays geometrically. With the defaults, pairs 1, 2 and 3 get 0.5,
			// 0.375 and 0.281 of the true signal.
			float sinalPar = rawSignal * sidelobeLevel * Mathf.Pow(sidelobeDecay, pairIdx - 1);

			// Par, ambos os lados
			for (int side = -1; side <= 1; side += 2)
			{
				// Each side is drawn independently with probability forcaEco·sidelobeProb, so arcs
				// can be asymmetric and flicker from sweep to sweep.
				if (Random.value > forcaEco * sidelobeProb) continue; // instável, ruído
				// Ghosts keep the true echo's screen radius from the ship and are rotated by
				// ±k·lobeSpacingDeg. With the default 6°, pair 3 sits at ±18°.
				float angOffset = telaAngle + side * pairIdx * lobeSpacingDeg * Mathf.Deg2Rad;
				int sx = shipPx + (int)(Mathf.Cos(angOffset) * distEcoAoRadar);
				int sy = shipPy + (int)(Mathf.Sin(angOffset) * distEcoAoRadar);
				PaintEchoBlob(buf, imgW, imgH, sx, sy, shipPx, shipPy, sinalPar, cor,
					hitDist, maxRange);
			}
		}
	}

	// ================================================================
	// ECHO BLOB RENDERING — 2D Gaussian with azimuth stretch + range compression
	// ================================================================

	private void PaintEchoBlob(Color32[] buffer, int imgW, int imgH,
		int cx, int cy, int shipPx, int shipPy,
		float rawSignal, Color32 color, float hitDist, float maxRange)
	{
		// maxRange spans half the image width. With imgW 1024 and maxRange 1852 this gives 0.276
		// px/m.
		float pixelsPerMeter = imgW * 0.5f / maxRange;

		// Rain anti-clutter narrows the EFFECTIVE beamwidth on screen: the echo
		// shrinks in both axes. This only shrinks the ON-SCREEN shape; the
		// raycast still uses the full lobes. 0.7 max preserves some visible
		// target shape at full rain.
		float acFactor = 1f - rainAntiClutter * 0.7f;
		// Diffuse floor: rain anti-clutter raises the effective echo threshold.
		float diffuseFloor = rainAntiClutter * 0.35f;

		// AZIMUTH extent: beam width projected as the ARC the radar beam sweeps
		// across the target, clamped to a fraction of the display radius.
		float azimuthExtentPx = hitDist * pixelsPerMeter * (horizontalBeamwidth * Mathf.Deg2Rad) * 0.5f
			* acFactor;
		// At 1000 m with the defaults: 1000·0.276·0.0417·0.5 ≈ 5.8 px. Full rain anti-clutter
		// scales both extents to 0.3.
		azimuthExtentPx = Mathf.Clamp(azimuthExtentPx, minEchoSizePx, imgW * 0.5f * maxAzimuthExtentFraction);

		// RANGE extent: pulse length (+ range gate width) projected
		float rangeExtentPx = Mathf.Max(minEchoSizePx, pulseLength * pixelsPerMeter * acFactor * 0.5f);

		// Gaussian sigma for azimuth and range
		// sigma = extent / 1.177
		float sigmaAzimuth = Mathf.Max(0.4f, azimuthExtentPx / 1.177f);

		// Bearing vector: width should point FROM RADAR HEAD to target (outward),
		// not across the target. This creates the spoke effect.
		float dxFromShip = cx - shipPx;
		float dyFromShip = cy - shipPy;
		float distFromShip = Mathf.Sqrt(dxFromShip * dxFromShip + dyFromShip * dyFromShip);
		// When the blob centre lies on the ship pixel there is no radial direction, so the blob
		// points straight along -Y.
		float directionX = distFromShip > 0.5f ? dxFromShip / distFromShip : 0f;
		float directionY = distFromShip > 0.5f ? dyFromShip / distFromShip : -1f;

		// Range direction (perpendicular to azimuth, along range resolution cell)
		float sigmaRange = Mathf.Max(0.4f, rangeExtentPx * 2f / 2.355f);

		// Bounding box — match whichever axis is larger (azimuth OR range extent)
		int radiusPx = Mathf.Max(Mathf.CeilToInt(azimuthExtentPx) + 1, Mathf.CeilToInt(rangeExtentPx * 2f) + 1);

		float invSigmaAzSq = 1f / (2f * sigmaAzimuth * sigmaAzimuth);
		float invSigmaRangeSq = 1f / (2f * sigmaRange * sigmaRange);

		for (int oy = -radiusPx; oy <= radiusPx; oy++)
		{
			for (int ox = -radiusPx; ox <= radiusPx; ox++)
			{
				// Decompose (ox, oy) into:
				// alongDir = component along radial direction (outward from radar head)
				// acrossDir = component perpendicular (range resolution cell width)
				float alongDir = ox * directionX + oy * directionY;
				float acrossDir = -ox * directionY + oy * directionX;

// Clip backward half-plane: echo blooms toward target, no trailing tail
if (alongDir < -1f) continue;

// WIDTH = beam cross-section (narrow, perpendicular to direction)
// LENGTH = range resolution (longer, along direction)
float along2 = Mathf.Max(0f, alongDir);
// The radial component (along the line from the radar) is scaled by the range sigma, and the
// cross-radial component by the azimuth sigma. Pixels up to 1 px behind the centre count as radial
// offset 0, so the blob starts at the echo point and tapers outward only. The 4.5 cut drops tails
// below exp(-4.5) ≈ 0.011.
float dist2 = along2 * along2 * invSigmaRangeSq + acrossDir * acrossDir * invSigmaAzSq;

if (dist2 > 4.5f) continue; // 2.1² semi-axes, corner-free 2D ellipse clip

			float intensity = Mathf.Exp(-dist2);
			// A diffuse floor of up to 0.35 removes the faint rim first. This is how rain
			// anti-clutter trims echoes.
			if (intensity < diffuseFloor) continue; // matches spatial gate threshold

				float outInt = rawSignal * intensity * gainMultiplier;
				if (outInt < 0.02f) continue;

				int pixX = cx + ox;
				int pixY = cy + oy;

				if (pixX >= 0 && pixY >= 0 && pixX < imgW && pixY < imgH)
				{
					// Alpha accumulates and caps at 255, so overlapping sub-ray hits brighten a
					// target. RGB is always replaced with the radar colour.
					int idx = pixX + (pixY * imgW);
					// Additive painting, saturating at 255.
					buffer[idx] = new Color32(color.r, color.g, color.b, (byte)Mathf.Min(255, buffer[idx].a + (byte)(Mathf.Clamp01(outInt) * 255f)));
				}
			}
		}
	}

	// ================================================================
	// ANTI-CLUTTER RENDERING (Sea & Rain)
	// ================================================================

	private void PaintSeaClutter(Color32[] buffer, int imgW, int imgH,
		float bearing, Vector3 radarPos, float maxRange, Color32 color,
		float cosRot, float sinRot, float offX, float offY, float seaFilter)
	{
		// Sea clutter radius scales with the sea state.
		float radius = seaClutterRange * seaClutterIntensity;
		// The clutter radius scales with sea state: waves 0.65 gives 1950 m at the default 3000 m.
		if (radius <= 0f || seaFilter >= 1f)
			return;

		// At waves 0.65 with no filter this paints 162 points per bearing.
		int waveCount = (int)(250f * seaClutterIntensity * (1f - seaFilter));
		
		float localCrtGain = Mathf.Clamp01((gainMultiplier * 4f) + 0.2f);
		
		for (int i = 0; i < waveCount; i++)
		{
			float random = Random.value;
			// Distribuição de Rayleigh com escala 0.3 * radius.
			float distMeters = radius * Mathf.Sqrt(-2f * Mathf.Log(1f - random * 0.99f)) * 0.3f;
			// This is the inverse Rayleigh CDF with scale 0.3·radius. Multiplying random by 0.99
			// keeps Log away from 0. The median sample is about 1.177·0.3 ≈ 0.35 of the radius, so
			// clutter is densest near the ship.
			if (distMeters > radius || distMeters > maxRange * 1.5f) continue;
		
			// ±1.5° em torno do bearing
			float bearingOffset = (bearing + Random.Range(-1.5f, 1.5f)) * Mathf.Deg2Rad;
			Vector3 worldOffset = new Vector3(
				Mathf.Sin(bearingOffset) * distMeters,
				0f,
				Mathf.Cos(bearingOffset) * distMeters
			);
			
			Vector3 seaWorldPos = radarPos + worldOffset;
			Vector3 vecOffset = new Vector3(
				seaWorldPos.x + (offX * cosRot) + (offY * sinRot),
				0f,
				seaWorldPos.z + (offY * cosRot) + (offX * -sinRot)
			);
			Vector2 vpoint = mainCamera.WorldToViewportPoint(vecOffset);
			
			int px = (int)Biblioteca_Utilidades.map((vpoint.x - 0.5f) * canvasRect.sizeDelta.x, -800f, 800f, 0f, imgW);
			int py = (int)Biblioteca_Utilidades.map((vpoint.y - 0.5f) * canvasRect.sizeDelta.y, -600f, 600f, 0f, imgH);
			
			if (px >= 1 && py >= 1 && px < imgW - 1 && py < imgH - 1)
			{
				// Brightness falls linearly to 0 at the clutter radius. Pixels are only ever
				// raised, never darkened. At gain 0.15 localCrtGain is 0.8.
				byte hitA = (byte)Mathf.Clamp(seaClutterIntensity * (1f - (distMeters / radius)) * 255f * localCrtGain * (1f - seaFilter), 0f, 255f);
				int center = px + (py * imgW);
				if (buffer[center].a < hitA)
					buffer[center] = new Color32(color.r, color.g, color.b, hitA);
				
				// Cross thickness around the center pixel
				byte crossA = (byte)(hitA * 0.7f);
				if (px + 1 < imgW && buffer[center + 1].a < crossA) buffer[center + 1] = new Color32(color.r, color.g, color.b, crossA);
				if (px - 1 >= 0 && buffer[center - 1].a < crossA) buffer[center - 1] = new Color32(color.r, color.g, color.b, crossA);
				if (py + 1 < imgH && buffer[center + imgW].a < crossA) buffer[center + imgW] = new Color32(color.r, color.g, color.b, crossA);
				if (py - 1 >= 0 && buffer[center - imgW].a < crossA) buffer[center - imgW] = new Color32(color.r, color.g, color.b, crossA);
			}
		}
	}

	/// <summary>
	/// Rain points are spread ±3° around the bearing, wider than the 1° step, so neighbouring
	/// bearings overlap. At full rain with no filter this gives 180 points.
	/// </summary>
	private void PaintRainClutter(Color32[] buffer, int imgW, int imgH,
		float bearing, Vector3 radarPos, float maxRange, Color32 color,
		float cosRot, float sinRot, float offX, float offY, float rainLevel, float rainFilter)
	{
		// Up to 180 rain points per radar line, reduced by the rain filter.
		int rainCount = (int)(rainLevel * 180f * (1f - rainFilter));
		float localCRT = Mathf.Clamp01((gainMultiplier * 3f) + 0.3f);
		
		for (int i = 0; i < rainCount; i++)
		{
			float randomDist = Random.Range(100f, maxRange * 0.95f);
			float bearingOffset = (bearing + Random.Range(-3f, 3f)) * Mathf.Deg2Rad;
			Vector3 worldOffset = new Vector3(
				Mathf.Sin(bearingOffset) * randomDist,
				0f,
				Mathf.Cos(bearingOffset) * randomDist
			);
			
			Vector3 rainWorldPos = radarPos + worldOffset;
			Vector3 vecOffset = new Vector3(
				rainWorldPos.x + (offX * cosRot) + (offY * sinRot),
				0f,
				rainWorldPos.z + (offY * cosRot) + (offX * -sinRot)
			);
			
			Vector2 vpoint = mainCamera.WorldToViewportPoint(vecOffset);
			int px = (int)Biblioteca_Utilidades.map((vpoint.x - 0.5f) * canvasRect.sizeDelta.x, -800f, 800f, 0f, imgW);
			int py = (int)Biblioteca_Utilidades.map((vpoint.y - 0.5f) * canvasRect.sizeDelta.y, -600f, 600f, 0f, imgH);
			
			if (px >= 3 && py >= 3 && px < imgW - 3 && py < imgH - 3)
			{
				// Unity's integer Random.Range excludes the maximum, so base alpha is 40–219 and
				// the pool radius is 1–3 px.
				byte pixA = (byte)Mathf.Clamp(Random.Range(40, 220) * rainLevel * localCRT * (1f - rainFilter), 0f, 255f);
				int poolSize = Random.Range(1, 4);
				
				for (int p = -poolSize; p <= poolSize; p++)
				{
					for (int q = -poolSize; q <= poolSize; q++)
					{
						float diagDist = Mathf.Sqrt(p * p + q * q);
						if (diagDist > poolSize) continue;
						
						int cx = px + p;
						int cy = py + q;
						if (cx >= 0 && cx < imgW && cy >= 0 && cy < imgH)
						{
							int cIdx = cx + (cy * imgW);
							// Alpha falls from pixA at the centre to pixA/(poolSize+1) at the pool
							// edge.
							byte maskedA = (byte)(pixA * (1f - (diagDist / (poolSize + 1f))));
							if (buffer[cIdx].a < maskedA)
								buffer[cIdx] = new Color32(color.r, color.g, color.b, maskedA);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Noise blips — scattered pixels across the arc swept this frame.
	/// </summary>
	private void PaintSweepNoise(Color32[] buffer, int imgW, int imgH,
		Color32 color, int shipPx, int shipPy, float startBearing, float endBearing, float maxRange, float noiseProbability, float cameraYRotation)
	{
		float halfImgW = imgW * 0.5f;
		float arcWidth = endBearing - startBearing;
		// The blip count is probability × half-width × degrees swept, truncated. With defaults,
		// imgW 1024 and a 2.4° arc it is 0.0001125·512·2.4 ≈ 0.14, so no blips are drawn.
		if (arcWidth <= 0f) return;
		
		// Conta independente do ruído: per-pixel per full sweep
		int noiseCount = (int)(noiseProbability * halfImgW * arcWidth);
		
		// Alfa do blip escala com o ganho
		int alphaMin = (int)Mathf.Clamp(10f  * gainMultiplier, 3f, 50f);
		// At gain 0.15 the clamps give alpha 3–19, because the integer maximum is exclusive.
		int alphaMax = (int)Mathf.Clamp(60f  * gainMultiplier, 20f, 180f);
		
		for (int i = 0; i < noiseCount; i++)
		{
			// The camera yaw is subtracted so that blips land on the arc as rotated on screen.
			// Distance runs up to half the image width in pixels.
			float bearing = (Random.Range(startBearing, endBearing) - cameraYRotation) * Mathf.Deg2Rad;
			float dist = Random.Range(2f, halfImgW);
			
			int px = shipPx + (int)(Mathf.Sin(bearing) * dist);
			int py = shipPy + (int)(Mathf.Cos(bearing) * dist);
			
			if (px >= 0 && py >= 0 && px < imgW && py < imgH)
			{
				int pixIdx = px + (py * imgW);
				
				byte noiseA = (byte)Random.Range(alphaMin, alphaMax);

				// Don't overwrite brighter existing pixels
				if (buffer[pixIdx].a < noiseA)
					buffer[pixIdx] = new Color32(color.r, color.g, color.b, noiseA);
			}
		}
	}

	// ================================================================
	// PUBLIC ACCESSORS
	// ================================================================

	public float GetCurrentBearing() { return currentBearing; }
	public void ResetSweep() { currentBearing = 0f; }
	/// <summary>
	/// Not clamped. Values above 0.5 reach PaintEchoBlob and the clutter gains directly.
	/// </summary>
	public void SetGain(float gain) { gainMultiplier = gain; }

	/// <summary>
	/// ExecuteSweep overwrites this from radarScript.waves on its next run. SetRainAntiClutter is
	/// likewise replaced by the Rain knob value.
	/// </summary>
	public void SetSeaClutter(float value) { seaClutterIntensity = Mathf.Clamp01(value); }
	public void SetRainAntiClutter(float value) { rainAntiClutter = Mathf.Clamp01(value); }
}
