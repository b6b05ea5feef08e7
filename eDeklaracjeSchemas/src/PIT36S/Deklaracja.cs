/*
 * Maps the PIT-36S declaration and its PIT/O attachment onto classes that XmlSerializer writes to
 * and reads from e-Deklaracje XML. Deklaracja is the root element. It nests a header, the
 * taxpayer, the numbered form fields, the attachments and the signature data, and each sits in the
 * namespace set by its XmlType or XmlElement attribute. An optional value-type field is paired
 * with an ignored ...Specified flag, which must be true for the element to be written. A field
 * that may appear under one of several names keeps its value in an Item-style property, and a
 * companion enum picks the element name. Header and subject attributes start with preset values,
 * so a caller mostly fills in data fields.
 */
using System;
using System.Xml.Serialization;

namespace eDeklaracje.Schemas.PIT36S
{
    /// <summary>
    /// The PIT-36S declaration of an enterprise in succession (variant 26) as the e-Deklaracje
    /// XML; its attachments are those of PIT-36.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    [XmlRoot(Namespace = Deklaracja.WZOR, IsNullable = false)]
    public class Deklaracja
    {
        /// <summary>
        /// Target namespace used by the root, the header, the subject and the field classes through
        /// their XmlType and XmlRoot attributes. Changing it moves all of them to the new namespace
        /// together.
        /// </summary>
        public const string WZOR = "http://crd.gov.pl/wzor/2018/12/12/6400/";

        /// <summary>
        /// Form code attributes are prefilled in TNaglowekKodFormularza, so the caller sets only
        /// the element values: the code, variant, purpose, year and office.
        /// </summary>
        public TNaglowek Naglowek { get; set; }
        /// <summary>
        /// Taxpayer block. A null value leaves the element out.
        /// </summary>
        public DeklaracjaPodmiot1 Podmiot1 { get; set; }
        public PozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
        /// <summary>
        /// A decimal with no Specified flag, so it is always written. An unset value comes out as
        /// 0.
        /// </summary>
        public decimal Pouczenia { get; set; }
        /// <summary>
        /// Container for the attachments. A null value omits the Zalaczniki element entirely.
        /// </summary>
        public DeklaracjaZalaczniki Zalaczniki { get; set; }
        /// <summary>
        /// Signature data belongs to the AdapterCore.PODPIS namespace rather than WZOR, so the
        /// element carries its own namespace.
        /// </summary>
        [XmlElement(Namespace = AdapterCore.PODPIS)]
        public DaneAutoryzujace DaneAutoryzujace { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public class TNaglowek
    {
        public TNaglowekKodFormularza KodFormularza { get; set; }
        /// <summary>
        /// An sbyte holds values from -128 to 127. It is always written, 0 included when unset.
        /// </summary>
        public sbyte WariantFormularza { get; set; }
        /// <summary>
        /// Purpose of filing. The number goes in Value, and the poz attribute is written beside it.
        /// </summary>
        public TNaglowekCelZlozenia CelZlozenia { get; set; }
        /// <summary>
        /// The year is kept as text typed as XML gYear, for example "2018", rather than as a
        /// number.
        /// </summary>
        [XmlElement(DataType = "gYear")]
        public string Rok { get; set; }
        public TKodUS KodUrzedu { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekKodFormularza
    {
        /// <summary>
        /// These four attributes start with the values for this form variant. None has a
        /// DefaultValue attribute, so the serializer writes each of them every time, even when
        /// unchanged.
        /// </summary>
        [XmlAttribute]
        public string kodSystemowy { get; set; } = "PIT-36S (26)";
        [XmlAttribute]
        public string kodPodatku { get; set; } = "PIT";
        /// <summary>
        /// Typed as an XML token, so the text should not carry leading, trailing or repeated
        /// whitespace.
        /// </summary>
        [XmlAttribute(DataType = "token")]
        public string rodzajZobowiazania { get; set; } = "Z";
        [XmlAttribute]
        public string wersjaSchemy { get; set; } = "1-0E";
        /// <summary>
        /// Element text. The single enum member serializes through its XmlEnum name.
        /// </summary>
        [XmlText]
        public TKodFormularza Value { get; set; }
    }

    [XmlType(Namespace = Deklaracja.WZOR)]
    public enum TKodFormularza
    {
        /// <summary>
        /// XmlEnum supplies the hyphenated text, which cannot be a C# identifier. Reading any other
        /// text into this enum makes the serializer throw.
        /// </summary>
        [XmlEnum("PIT-36S")] PIT36S,
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class TNaglowekCelZlozenia
    {
        /// <summary>
        /// Attribute preset to "P_10". It is written next to the numeric Value text of the same
        /// element.
        /// </summary>
        [XmlAttribute(DataType = "positiveInteger")]
        public string poz { get; set; } = "P_10";
        /// <summary>
        /// An unset Value is written as 0.
        /// </summary>
        [XmlText]
        public sbyte Value { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaPodmiot1
    {
        /// <summary>
        /// Identity and address of the taxpayer. A null property omits its element.
        /// </summary>
        public TIdentyfikatorOsobyFizycznej2 OsobaFizyczna { get; set; }
        public TOsobaFizyczna2AdresZamieszkania AdresZamieszkania { get; set; }
        /// <summary>
        /// Role attribute preset to "Podatnik". It is always written unless the caller sets it to
        /// null.
        /// </summary>
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    /// <summary>
    /// Adds no members. It reuses the inherited address fields under this type name and the ETD
    /// namespace.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD)]
    public class TOsobaFizyczna2AdresZamieszkania : TOsobaFizyczna1AdresZamieszkania
    {
    }

    /// <summary>
    /// Numbered form fields, emitted as P_n elements in the order declared here. Decimal and sbyte
    /// fields without a flag always appear, zero included. String fields appear only when not null.
    /// Flagged fields appear only when their ...Specified is true, and after reading, the flag
    /// tells whether the element was present.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class PozycjeSzczegolowe
    {
        /// <summary>
        /// Always written. A default of 0 goes out as 0.
        /// </summary>
        public sbyte P_6 { get; set; }
        public sbyte P_38 { get; set; }
        /// <summary>
        /// Must be set true for P_38 to be written. While it is false, P_38 is omitted whatever its
        /// value.
        /// </summary>
        [XmlIgnore]
        public bool P_38Specified { get; set; }
        /// <summary>
        /// Emitted only when P_41BSpecified is true.
        /// </summary>
        public sbyte P_41B { get; set; }
        [XmlIgnore]
        public bool P_41BSpecified { get; set; }
        /// <summary>
        /// A string, so null leaves the element out. It is one of the few optional fields here
        /// without a flag.
        /// </summary>
        public string P_42_3 { get; set; }
        /// <summary>
        /// Each decimal from here to P_160 has no flag and is always emitted. Unset ones come out
        /// as 0.
        /// </summary>
        public decimal P_43 { get; set; }
        public decimal P_44 { get; set; }
        public decimal P_45 { get; set; }
        public decimal P_46 { get; set; }
        public decimal P_47 { get; set; }
        public decimal P_48 { get; set; }
        public decimal P_49 { get; set; }
        public decimal P_50 { get; set; }
        public decimal P_51 { get; set; }
        public decimal P_52 { get; set; }
        public decimal P_53 { get; set; }
        public decimal P_54 { get; set; }
        public decimal P_55 { get; set; }
        public decimal P_56 { get; set; }
        public decimal P_57 { get; set; }
        public decimal P_58 { get; set; }
        public decimal P_59 { get; set; }
        public decimal P_60 { get; set; }
        public decimal P_61 { get; set; }
        public decimal P_62 { get; set; }
        public decimal P_63 { get; set; }
        public decimal P_64 { get; set; }
        public decimal P_65 { get; set; }
        public decimal P_66 { get; set; }
        public decimal P_67 { get; set; }
        public decimal P_68 { get; set; }
        public decimal P_69 { get; set; }
        public decimal P_70 { get; set; }
        public decimal P_71 { get; set; }
        public decimal P_72 { get; set; }
        public decimal P_73 { get; set; }
        public decimal P_74 { get; set; }
        public decimal P_75 { get; set; }
        public decimal P_76 { get; set; }
        public decimal P_77 { get; set; }
        public decimal P_78 { get; set; }
        public decimal P_79 { get; set; }
        public decimal P_80 { get; set; }
        public decimal P_81 { get; set; }
        public decimal P_82 { get; set; }
        public decimal P_83 { get; set; }
        public decimal P_84 { get; set; }
        public decimal P_85 { get; set; }
        public decimal P_86 { get; set; }
        public decimal P_87 { get; set; }
        public decimal P_88 { get; set; }
        public decimal P_89 { get; set; }
        public decimal P_90 { get; set; }
        public decimal P_91 { get; set; }
        public decimal P_92 { get; set; }
        public decimal P_93 { get; set; }
        public decimal P_94 { get; set; }
        public decimal P_95 { get; set; }
        public decimal P_96 { get; set; }
        public decimal P_97 { get; set; }
        public decimal P_98 { get; set; }
        public decimal P_99 { get; set; }
        public decimal P_100 { get; set; }
        public decimal P_101 { get; set; }
        public decimal P_102 { get; set; }
        public decimal P_103 { get; set; }
        public decimal P_104 { get; set; }
        public decimal P_105 { get; set; }
        public decimal P_106 { get; set; }
        public decimal P_107 { get; set; }
        public decimal P_108 { get; set; }
        public decimal P_109 { get; set; }
        public decimal P_110 { get; set; }
        public decimal P_111 { get; set; }
        public decimal P_112 { get; set; }
        public decimal P_113 { get; set; }
        public decimal P_114 { get; set; }
        public decimal P_115 { get; set; }
        public decimal P_116 { get; set; }
        public decimal P_117 { get; set; }
        public decimal P_118 { get; set; }
        public decimal P_119 { get; set; }
        public decimal P_120 { get; set; }
        public decimal P_121 { get; set; }
        public decimal P_122 { get; set; }
        public decimal P_123 { get; set; }
        public decimal P_124 { get; set; }
        public decimal P_125 { get; set; }
        public decimal P_126 { get; set; }
        public decimal P_127 { get; set; }
        public decimal P_128 { get; set; }
        public decimal P_129 { get; set; }
        public decimal P_130 { get; set; }
        public decimal P_131 { get; set; }
        public decimal P_132 { get; set; }
        public decimal P_133 { get; set; }
        public decimal P_134 { get; set; }
        public decimal P_135 { get; set; }
        public decimal P_136 { get; set; }
        public decimal P_137 { get; set; }
        public decimal P_138 { get; set; }
        public decimal P_139 { get; set; }
        public decimal P_140 { get; set; }
        public decimal P_141 { get; set; }
        public decimal P_142 { get; set; }
        public decimal P_143 { get; set; }
        public decimal P_144 { get; set; }
        public decimal P_145 { get; set; }
        public decimal P_146 { get; set; }
        public decimal P_147 { get; set; }
        public decimal P_148 { get; set; }
        public decimal P_149 { get; set; }
        public decimal P_150 { get; set; }
        public decimal P_151 { get; set; }
        public decimal P_152 { get; set; }
        public decimal P_153 { get; set; }
        public decimal P_154 { get; set; }
        public decimal P_155 { get; set; }
        public decimal P_156 { get; set; }
        public decimal P_157 { get; set; }
        public decimal P_158 { get; set; }
        public decimal P_159 { get; set; }
        public decimal P_160 { get; set; }
        /// <summary>
        /// A string among the decimals. It is skipped when null.
        /// </summary>
        public string P_161 { get; set; }
        public decimal P_162 { get; set; }
        /// <summary>
        /// Controls whether P_162 is written. Without it, P_162 is left out even when nonzero.
        /// </summary>
        [XmlIgnore]
        public bool P_162Specified { get; set; }
        /// <summary>
        /// The flagless decimals resume here and run up to the P_217/P_218 choice.
        /// </summary>
        public decimal P_164 { get; set; }
        public decimal P_165 { get; set; }
        public decimal P_166 { get; set; }
        public decimal P_167 { get; set; }
        public decimal P_168 { get; set; }
        public decimal P_169 { get; set; }
        public decimal P_170 { get; set; }
        public decimal P_171 { get; set; }
        public decimal P_172 { get; set; }
        public decimal P_173 { get; set; }
        public decimal P_174 { get; set; }
        public decimal P_175 { get; set; }
        public decimal P_176 { get; set; }
        public decimal P_177 { get; set; }
        public decimal P_178 { get; set; }
        public decimal P_179 { get; set; }
        public decimal P_180 { get; set; }
        public decimal P_181 { get; set; }
        public decimal P_182 { get; set; }
        public decimal P_183 { get; set; }
        public decimal P_184 { get; set; }
        public decimal P_185 { get; set; }
        public decimal P_186 { get; set; }
        public decimal P_187 { get; set; }
        public decimal P_188 { get; set; }
        public decimal P_189 { get; set; }
        public decimal P_190 { get; set; }
        public decimal P_191 { get; set; }
        public decimal P_192 { get; set; }
        public decimal P_193 { get; set; }
        public decimal P_194 { get; set; }
        public decimal P_195 { get; set; }
        public decimal P_196 { get; set; }
        public decimal P_197 { get; set; }
        public decimal P_198 { get; set; }
        public decimal P_199 { get; set; }
        public decimal P_200 { get; set; }
        public decimal P_201 { get; set; }
        public decimal P_202 { get; set; }
        public decimal P_203 { get; set; }
        public decimal P_204 { get; set; }
        public decimal P_205 { get; set; }
        public decimal P_206 { get; set; }
        public decimal P_207 { get; set; }
        public decimal P_208 { get; set; }
        public decimal P_209 { get; set; }
        public decimal P_210 { get; set; }
        public decimal P_211 { get; set; }
        public decimal P_212 { get; set; }
        public decimal P_213 { get; set; }
        public decimal P_214 { get; set; }
        public decimal P_215 { get; set; }
        public decimal P_216 { get; set; }
        /// <summary>
        /// Exactly one of P_217 or P_218 is written: Item holds the amount and ItemElementName
        /// gives the name. Both choices are decimal, so the type cannot decide and the enum picks
        /// the name. For example, Item = 150 with P_218 yields &lt;P_218&gt;150&lt;/P_218&gt;. Left
        /// unset, the enum's first member applies and &lt;P_217&gt;0&lt;/P_217&gt; is written. On
        /// reading, the enum shows which element arrived.
        /// </summary>
        [XmlElement("P_217", typeof(decimal))]
        [XmlElement("P_218", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        /// <summary>
        /// Not written as an element. The serializer reads it only to name Item, and sets it when
        /// reading.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
        /// <summary>
        /// After the choice, the flagless decimals continue in sequence through P_337.
        /// </summary>
        public decimal P_219 { get; set; }
        public decimal P_220 { get; set; }
        public decimal P_221 { get; set; }
        public decimal P_222 { get; set; }
        public decimal P_223 { get; set; }
        public decimal P_224 { get; set; }
        public decimal P_225 { get; set; }
        public decimal P_226 { get; set; }
        public decimal P_227 { get; set; }
        public decimal P_228 { get; set; }
        public decimal P_229 { get; set; }
        public decimal P_230 { get; set; }
        public decimal P_231 { get; set; }
        public decimal P_232 { get; set; }
        public decimal P_233 { get; set; }
        public decimal P_234 { get; set; }
        public decimal P_235 { get; set; }
        public decimal P_236 { get; set; }
        public decimal P_237 { get; set; }
        public decimal P_238 { get; set; }
        public decimal P_239 { get; set; }
        public decimal P_240 { get; set; }
        public decimal P_241 { get; set; }
        public decimal P_242 { get; set; }
        public decimal P_243 { get; set; }
        public decimal P_244 { get; set; }
        public decimal P_245 { get; set; }
        public decimal P_246 { get; set; }
        public decimal P_247 { get; set; }
        public decimal P_248 { get; set; }
        public decimal P_249 { get; set; }
        public decimal P_250 { get; set; }
        public decimal P_251 { get; set; }
        public decimal P_252 { get; set; }
        public decimal P_253 { get; set; }
        public decimal P_254 { get; set; }
        public decimal P_255 { get; set; }
        public decimal P_256 { get; set; }
        public decimal P_257 { get; set; }
        public decimal P_258 { get; set; }
        public decimal P_259 { get; set; }
        public decimal P_260 { get; set; }
        public decimal P_261 { get; set; }
        public decimal P_262 { get; set; }
        public decimal P_263 { get; set; }
        public decimal P_264 { get; set; }
        public decimal P_265 { get; set; }
        public decimal P_266 { get; set; }
        public decimal P_267 { get; set; }
        public decimal P_268 { get; set; }
        public decimal P_269 { get; set; }
        public decimal P_270 { get; set; }
        public decimal P_271 { get; set; }
        public decimal P_272 { get; set; }
        public decimal P_273 { get; set; }
        public decimal P_274 { get; set; }
        public decimal P_275 { get; set; }
        public decimal P_276 { get; set; }
        public decimal P_277 { get; set; }
        public decimal P_278 { get; set; }
        public decimal P_279 { get; set; }
        public decimal P_280 { get; set; }
        public decimal P_281 { get; set; }
        public decimal P_282 { get; set; }
        public decimal P_283 { get; set; }
        public decimal P_284 { get; set; }
        public decimal P_285 { get; set; }
        public decimal P_286 { get; set; }
        public decimal P_287 { get; set; }
        public decimal P_288 { get; set; }
        public decimal P_289 { get; set; }
        public decimal P_290 { get; set; }
        public decimal P_291 { get; set; }
        public decimal P_292 { get; set; }
        public decimal P_293 { get; set; }
        public decimal P_294 { get; set; }
        public decimal P_295 { get; set; }
        public decimal P_296 { get; set; }
        public decimal P_297 { get; set; }
        public decimal P_298 { get; set; }
        public decimal P_299 { get; set; }
        public decimal P_300 { get; set; }
        public decimal P_301 { get; set; }
        public decimal P_302 { get; set; }
        public decimal P_303 { get; set; }
        public decimal P_304 { get; set; }
        public decimal P_305 { get; set; }
        public decimal P_306 { get; set; }
        public decimal P_307 { get; set; }
        public decimal P_308 { get; set; }
        public decimal P_309 { get; set; }
        public decimal P_310 { get; set; }
        public decimal P_311 { get; set; }
        public decimal P_312 { get; set; }
        public decimal P_313 { get; set; }
        public decimal P_314 { get; set; }
        public decimal P_315 { get; set; }
        public decimal P_316 { get; set; }
        public decimal P_317 { get; set; }
        public decimal P_318 { get; set; }
        public decimal P_319 { get; set; }
        public decimal P_320 { get; set; }
        public decimal P_321 { get; set; }
        public decimal P_322 { get; set; }
        public decimal P_323 { get; set; }
        public decimal P_324 { get; set; }
        public decimal P_325 { get; set; }
        public decimal P_326 { get; set; }
        public decimal P_327 { get; set; }
        public decimal P_328 { get; set; }
        public decimal P_329 { get; set; }
        public decimal P_330 { get; set; }
        public decimal P_331 { get; set; }
        public decimal P_332 { get; set; }
        public decimal P_333 { get; set; }
        public decimal P_334 { get; set; }
        public decimal P_335 { get; set; }
        public decimal P_336 { get; set; }
        public decimal P_337 { get; set; }
        /// <summary>
        /// The same one-of-two pattern as Item, for P_338 and P_340. The chosen element is always
        /// written between P_337 and P_339, so picking P_340 still puts it before P_339 in the
        /// output.
        /// </summary>
        [XmlElement("P_338", typeof(decimal))]
        [XmlElement("P_340", typeof(decimal))]
        [XmlChoiceIdentifier("Item1ElementName")]
        public decimal Item1 { get; set; }
        /// <summary>
        /// Names the element for Item1. Its default, P_338, applies when the caller does not set
        /// it.
        /// </summary>
        [XmlIgnore]
        public Item1ChoiceType Item1ElementName { get; set; }
        public decimal P_339 { get; set; }
        /// <summary>
        /// Set true to emit P_339. After reading, it is true only if the element was present.
        /// </summary>
        [XmlIgnore]
        public bool P_339Specified { get; set; }
        public decimal P_341 { get; set; }
        /// <summary>
        /// Governs P_341 in the same way. The decimals that follow up to P_413 are always written.
        /// </summary>
        [XmlIgnore]
        public bool P_341Specified { get; set; }
        public decimal P_342 { get; set; }
        public decimal P_343 { get; set; }
        public decimal P_344 { get; set; }
        public decimal P_345 { get; set; }
        public decimal P_346 { get; set; }
        public decimal P_347 { get; set; }
        public decimal P_348 { get; set; }
        public decimal P_349 { get; set; }
        public decimal P_350 { get; set; }
        public decimal P_351 { get; set; }
        public decimal P_352 { get; set; }
        public decimal P_353 { get; set; }
        public decimal P_354 { get; set; }
        public decimal P_355 { get; set; }
        public decimal P_356 { get; set; }
        public decimal P_357 { get; set; }
        public decimal P_358 { get; set; }
        public decimal P_359 { get; set; }
        public decimal P_360 { get; set; }
        public decimal P_361 { get; set; }
        public decimal P_362 { get; set; }
        public decimal P_363 { get; set; }
        public decimal P_364 { get; set; }
        public decimal P_365 { get; set; }
        public decimal P_366 { get; set; }
        public decimal P_367 { get; set; }
        public decimal P_368 { get; set; }
        public decimal P_369 { get; set; }
        public decimal P_370 { get; set; }
        public decimal P_371 { get; set; }
        public decimal P_372 { get; set; }
        public decimal P_373 { get; set; }
        public decimal P_374 { get; set; }
        public decimal P_375 { get; set; }
        public decimal P_376 { get; set; }
        public decimal P_377 { get; set; }
        public decimal P_378 { get; set; }
        public decimal P_379 { get; set; }
        public decimal P_380 { get; set; }
        public decimal P_381 { get; set; }
        public decimal P_382 { get; set; }
        public decimal P_383 { get; set; }
        public decimal P_384 { get; set; }
        public decimal P_385 { get; set; }
        public decimal P_386 { get; set; }
        public decimal P_387 { get; set; }
        public decimal P_388 { get; set; }
        public decimal P_389 { get; set; }
        public decimal P_390 { get; set; }
        public decimal P_391 { get; set; }
        public decimal P_392 { get; set; }
        public decimal P_393 { get; set; }
        public decimal P_394 { get; set; }
        public decimal P_395 { get; set; }
        public decimal P_396 { get; set; }
        public decimal P_397 { get; set; }
        public decimal P_398 { get; set; }
        public decimal P_399 { get; set; }
        public decimal P_400 { get; set; }
        public decimal P_401 { get; set; }
        public decimal P_402 { get; set; }
        public decimal P_403 { get; set; }
        public decimal P_404 { get; set; }
        public decimal P_405 { get; set; }
        public decimal P_406 { get; set; }
        public decimal P_407 { get; set; }
        public decimal P_408 { get; set; }
        public decimal P_409 { get; set; }
        public decimal P_410 { get; set; }
        public decimal P_411 { get; set; }
        public decimal P_412 { get; set; }
        public decimal P_413 { get; set; }
        public decimal P_414 { get; set; }
        /// <summary>
        /// Governs P_414. The string P_415 after it needs no flag, since null already omits it.
        /// </summary>
        [XmlIgnore]
        public bool P_414Specified { get; set; }
        public string P_415 { get; set; }
        public decimal P_416 { get; set; }
        /// <summary>
        /// Set true to write P_416. Otherwise it is omitted.
        /// </summary>
        [XmlIgnore]
        public bool P_416Specified { get; set; }
        public string P_417 { get; set; }
        public sbyte P_418 { get; set; }
        /// <summary>
        /// The sbyte P_418 is optional through this flag. A value of 0 with the flag true is still
        /// written.
        /// </summary>
        [XmlIgnore]
        public bool P_418Specified { get; set; }
        /// <summary>
        /// Two free-text fields. Each is written only when not null.
        /// </summary>
        public string P_419 { get; set; }
        public string P_420 { get; set; }
        public sbyte P_421 { get; set; }
        /// <summary>
        /// From here on, every sbyte field has its own Specified flag, so none of them appears
        /// unless flagged.
        /// </summary>
        [XmlIgnore]
        public bool P_421Specified { get; set; }
        public sbyte P_423 { get; set; }
        /// <summary>
        /// Governs P_423.
        /// </summary>
        [XmlIgnore]
        public bool P_423Specified { get; set; }
        public sbyte P_424 { get; set; }
        /// <summary>
        /// Governs P_424.
        /// </summary>
        [XmlIgnore]
        public bool P_424Specified { get; set; }
        public sbyte P_428 { get; set; }
        /// <summary>
        /// Governs P_428, the last flagged field before the closing text field.
        /// </summary>
        [XmlIgnore]
        public bool P_428Specified { get; set; }
        /// <summary>
        /// Last field of the section. It is emitted after every other P_n element when not null.
        /// </summary>
        public string P_429 { get; set; }
    }

    /// <summary>
    /// Element names for Item. The member names must match the XmlElement names on Item exactly.
    /// IncludeInSchema = false keeps this helper enum out of generated schemas.
    /// </summary>
    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        P_217,
        P_218,
    }

    /// <summary>
    /// Element names for Item1. These follow the same rule of matching the XmlElement names
    /// exactly.
    /// </summary>
    [XmlType(Namespace = Deklaracja.WZOR, IncludeInSchema = false)]
    public enum Item1ChoiceType
    {
        P_338,
        P_340,
    }

    /// <summary>
    /// Each attachment has its own namespace. The arrays become repeated sibling elements with no
    /// wrapper, and a null array or property writes nothing.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = Deklaracja.WZOR)]
    public class DeklaracjaZalaczniki
    {
        /// <summary>
        /// One Zalacznik_PIT_B element per array entry, in array order.
        /// </summary>
        [XmlElement("Zalacznik_PIT_B", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITB36/")]
        public Zalacznik_PIT_B[] Zalacznik_PIT_B { get; set; }
        /// <summary>
        /// Repeated like Zalacznik_PIT_B, one element per entry.
        /// </summary>
        [XmlElement("Zalacznik_PIT_ZG", Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZG36/")]
        public Zalacznik_PIT_ZG[] Zalacznik_PIT_ZG { get; set; }
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITZ36/")]
        public Zalacznik_PIT_Z Zalacznik_PIT_Z { get; set; }
        /// <summary>
        /// Takes its namespace from TNaglowek_PIT_O.WZOR, the constant also used by the PIT/O
        /// classes below.
        /// </summary>
        [XmlElement(Namespace = TNaglowek_PIT_O.WZOR)]
        public Zalacznik_PIT_O Zalacznik_PIT_O { get; set; }
        [XmlElement(Namespace = "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2018/11/30/eD/PITBR36/")]
        public Zalacznik_PIT_BR Zalacznik_PIT_BR { get; set; }
    }

    /// <summary>
    /// The PIT/O attachment (variant 23): the deductions and the child relief.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_O
    {
        /// <summary>
        /// Header of type TNaglowek_PIT_O. Its WZOR constant sets the namespace for the PIT/O
        /// classes in this document.
        /// </summary>
        public TNaglowek_PIT_O Naglowek { get; set; }
        public Zalacznik_PIT_OPodmiot1 Podmiot1 { get; set; }
        /// <summary>
        /// Spouse block. A null value omits it.
        /// </summary>
        public Zalacznik_PIT_OPodmiot2 Podmiot2 { get; set; }
        public Zalacznik_PIT_OPozycjeSzczegolowe PozycjeSzczegolowe { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPodmiot1
    {
        /// <summary>
        /// Holds either a NIP or a PESEL number as text, and ItemElementName decides which element
        /// is written. For example, setting it to PESEL writes the value as a PESEL element in the
        /// ETD namespace.
        /// </summary>
        [XmlElement("NIP", typeof(string), Namespace = AdapterCore.ETD)]
        [XmlElement("PESEL", typeof(string), Namespace = AdapterCore.ETD)]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        /// <summary>
        /// Names Item's element. Its enum values carry the ETD namespace so they match the two
        /// element names.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }
        /// <summary>
        /// The name fields sit in the ETD namespace, while the enclosing element stays in the PIT/O
        /// namespace.
        /// </summary>
        [XmlElement(Namespace = AdapterCore.ETD)]
        public string ImiePierwsze { get; set; }
        [XmlElement(Namespace = AdapterCore.ETD)]
        public string Nazwisko { get; set; }
        /// <summary>
        /// Written as a date only, so any time part is dropped: 1980-05-04T13:00 goes out as
        /// 1980-05-04. It is always present, as a DateTime value type.
        /// </summary>
        [XmlElement(DataType = "date", Namespace = AdapterCore.ETD)]
        public DateTime DataUrodzenia { get; set; }
        /// <summary>
        /// Role attribute preset to "Podatnik".
        /// </summary>
        [XmlAttribute]
        public string rola { get; set; } = "Podatnik";
    }

    /// <summary>
    /// Same shape as Zalacznik_PIT_OPodmiot1. The only difference is the preset role.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPodmiot2
    {
        [XmlElement("NIP", typeof(string), Namespace = AdapterCore.ETD)]
        [XmlElement("PESEL", typeof(string), Namespace = AdapterCore.ETD)]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }
        [XmlElement(Namespace = AdapterCore.ETD)]
        public string ImiePierwsze { get; set; }
        [XmlElement(Namespace = AdapterCore.ETD)]
        public string Nazwisko { get; set; }
        [XmlElement(DataType = "date", Namespace = AdapterCore.ETD)]
        public DateTime DataUrodzenia { get; set; }
        /// <summary>
        /// Preset role, which differs from the taxpayer's.
        /// </summary>
        [XmlAttribute]
        public string rola { get; set; } = "Małżonek";
    }

    /// <summary>
    /// Fields of the PIT/O attachment. They follow the declaration's rules: flagless numbers always
    /// appear, strings only when not null, and flagged fields only when flagged.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegolowe
    {
        /// <summary>
        /// P_4 is optional through this flag.
        /// </summary>
        public sbyte P_4 { get; set; }
        [XmlIgnore]
        public bool P_4Specified { get; set; }
        /// <summary>
        /// Decimals without flags from P_11 to P_28. Each is always emitted.
        /// </summary>
        public decimal P_11 { get; set; }
        public decimal P_12 { get; set; }
        public decimal P_13 { get; set; }
        public decimal P_14 { get; set; }
        public decimal P_15 { get; set; }
        public decimal P_16 { get; set; }
        public decimal P_17 { get; set; }
        public decimal P_18 { get; set; }
        public decimal P_19 { get; set; }
        public decimal P_20 { get; set; }
        public decimal P_21 { get; set; }
        public decimal P_22 { get; set; }
        public decimal P_23 { get; set; }
        public decimal P_24 { get; set; }
        public decimal P_25 { get; set; }
        public decimal P_26 { get; set; }
        public decimal P_27 { get; set; }
        public decimal P_28 { get; set; }
        /// <summary>
        /// A text field, omitted when null.
        /// </summary>
        public string P_29 { get; set; }
        public decimal P_30 { get; set; }
        /// <summary>
        /// Governs P_30.
        /// </summary>
        [XmlIgnore]
        public bool P_30Specified { get; set; }
        public decimal P_31 { get; set; }
        /// <summary>
        /// Governs P_31. P_32 to P_37 after it are always written.
        /// </summary>
        [XmlIgnore]
        public bool P_31Specified { get; set; }
        public decimal P_32 { get; set; }
        public decimal P_33 { get; set; }
        public decimal P_34 { get; set; }
        public decimal P_35 { get; set; }
        public decimal P_36 { get; set; }
        public decimal P_37 { get; set; }
        /// <summary>
        /// A text field placed before the flagged amounts P_38A and P_38B.
        /// </summary>
        public string P_38 { get; set; }
        public decimal P_38A { get; set; }
        /// <summary>
        /// Governs P_38A.
        /// </summary>
        [XmlIgnore]
        public bool P_38ASpecified { get; set; }
        public decimal P_38B { get; set; }
        /// <summary>
        /// Governs P_38B.
        /// </summary>
        [XmlIgnore]
        public bool P_38BSpecified { get; set; }
        public decimal P_39 { get; set; }
        /// <summary>
        /// Governs P_39.
        /// </summary>
        [XmlIgnore]
        public bool P_39Specified { get; set; }
        public decimal P_40 { get; set; }
        /// <summary>
        /// Governs P_40. P_41 and P_42 after it have no flags.
        /// </summary>
        [XmlIgnore]
        public bool P_40Specified { get; set; }
        public decimal P_41 { get; set; }
        public decimal P_42 { get; set; }
        /// <summary>
        /// A text field, omitted when null.
        /// </summary>
        public string P_43 { get; set; }
        public decimal P_44 { get; set; }
        /// <summary>
        /// Governs P_44.
        /// </summary>
        [XmlIgnore]
        public bool P_44Specified { get; set; }
        public decimal P_45 { get; set; }
        /// <summary>
        /// Governs P_45. P_46 and P_47 after it are always written.
        /// </summary>
        [XmlIgnore]
        public bool P_45Specified { get; set; }
        public decimal P_46 { get; set; }
        public decimal P_47 { get; set; }
        /// <summary>
        /// Each array entry becomes its own P_D element after P_47. A null or empty array writes
        /// none.
        /// </summary>
        [XmlElement("P_D")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_D[] P_D { get; set; }
        /// <summary>
        /// Repeated P_E elements, written after all the P_D elements.
        /// </summary>
        [XmlElement("P_E")]
        public Zalacznik_PIT_OPozycjeSzczegoloweP_E[] P_E { get; set; }
    }

    /// <summary>
    /// One P_D entry. P_D1 is skipped when null, while P_D3 and P_D4 are always written.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_D
    {
        public string P_D1 { get; set; }
        public TKodKraju P_D3 { get; set; }
        public decimal P_D4 { get; set; }
        public decimal P_D5 { get; set; }
        /// <summary>
        /// Controls whether P_D5 is written.
        /// </summary>
        [XmlIgnore]
        public bool P_D5Specified { get; set; }
    }

    /// <summary>
    /// One P_E entry. A variable run of identity elements comes first, followed by fixed fields.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = TNaglowek_PIT_O.WZOR)]
    public class Zalacznik_PIT_OPozycjeSzczegoloweP_E
    {
        /// <summary>
        /// Items and ItemsElementName are parallel arrays: entry i of the enum array names entry i
        /// of Items, so both need the same length and order. Each value's type must match its name:
        /// a string for P_E1 to P_E3, and a DateTime written as a date for P_E4. For example, Items
        /// {"X", date} with names {P_E1, P_E4} writes P_E1 and then P_E4.
        /// </summary>
        [XmlElement("P_E1", typeof(string))]
        [XmlElement("P_E2", typeof(string))]
        [XmlElement("P_E3", typeof(string))]
        [XmlElement("P_E4", typeof(DateTime), DataType = "date")]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }
        /// <summary>
        /// XmlIgnore keeps this array out of the XML. The serializer uses it only to name each
        /// Items entry.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName { get; set; }
        /// <summary>
        /// Fixed fields written after the Items elements. The sbytes and decimals have no flags, so
        /// each always appears.
        /// </summary>
        public sbyte P_E5 { get; set; }
        public sbyte P_E6 { get; set; }
        public decimal P_E7 { get; set; }
        public decimal P_E8 { get; set; }
        public sbyte P_E9 { get; set; }
    }

    /// <summary>
    /// Element names for P_E's Items, also kept out of generated schemas.
    /// </summary>
    [XmlType(Namespace = TNaglowek_PIT_O.WZOR, IncludeInSchema = false)]
    public enum ItemsChoiceType1
    {
        P_E1,
        P_E2,
        P_E3,
        P_E4,
    }

    /// <summary>
    /// Choice names for the NIP/PESEL pair used by both PIT/O subjects. XmlEnum prefixes each name
    /// with the ETD namespace so it matches the elements, which are declared in ETD rather than in
    /// the PIT/O namespace.
    /// </summary>
    [XmlType(Namespace = AdapterCore.ETD, IncludeInSchema = false)]
    public enum ItemChoiceType2
    {
        /// <summary>
        /// Selecting NIP matches the element with the qualified name ETD + ":NIP". PESEL works the
        /// same way.
        /// </summary>
        [XmlEnum(AdapterCore.ETD + ":NIP")] NIP,
        [XmlEnum(AdapterCore.ETD + ":PESEL")] PESEL,
    }
}
