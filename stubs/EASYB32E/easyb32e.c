/*
 * Stand-in for the serial bus driver EASYB32E.dll, built with gcc as libEASYB32E.so next to the
 * program (Mono answers DllImport("EASYB32E.dll") with it). No device and no serial port is here:
 * this simulates the port COM1 with three measuring modules on it, whose measured values change
 * with time. Every entry point that the program declares is served, with the conventions its
 * callers read (004_EASYBUSFunctions): negative results are error codes, -23 = no answer,
 * -38 = not supported, -3 = port not ready; texts are written as Latin-1 bytes and their length
 * is returned. Callbacks are called only during the init call that uses them.
 *
 * Codes of EBTransmit/EBTransmitString: the values of EASYBUSCommands.EBTransmitFunktion and
 * EBTransmitStringFunktion (017_EASYBUSCommands/src/EBTransmitFunktion.cs); the names below are
 * the first member of each value there. Unit, measuring-kind, error and status codes are those
 * of Lokalisierung.Einheiten, .Messarten, .FehlerMeldungen and .SystemStatus (008_Lokalisierung).
 */
#include <string.h>
#include <time.h>

/* EASYBUSCommands.EBTransmitFunktion */
enum {
    Messwert = 1, EBWrite = 2, StatusLesen = 3, StatusAbfragenErrorCountAbfragenUndWertLoeschen = 4,
    IDNummer = 5, AnzeigeMessEinheit = 6, AnzeigeMessArt = 7, AnzeigeDecimalPointPosition = 8,
    MinimalwertSchaltschwelle = 9, MaximalwertSchaltschwelle = 10, AlarmSummierverzoegerung = 11,
    AnzeigeMinimum = 12, SetAddressByID = 13 /* raw 13 */, READ_ADDRESS = 14, AnzeigeMaximum = 15,
    Nullpunktverschiebung = 16, Steigungskorrektur = 17, Versionsnummer = 18, KanalZahl = 19,
    EBTMinimalenAlarmGrenzenwertSetzen = 22, EBTMaximalenAlarmGrenzenwertSetzen = 23,
    EBTMinimalenAnzeigeBereichswertSetzen = 24, EBTMaximalenAnzeigeBereichswertSetzen = 25,
    SetGroupIdChar = 29, DecimalPointEQ = 37 /* Channel_configuration_settings */,
    MasterQuery = 254 /* raw 254 at address 254 */, Transmitcode_Ruecksetzen = 0xF0
};
/* EASYBUSCommands.EBTransmitStringFunktion */
enum { Transmitcode_AnzeigeRueckmelden = 1, Transmitcode_AnzeigeSetzen = 2 };

#define ERR_PORT_NOT_READY -3
#define ERR_NO_ANSWER -23
#define ERR_NOT_SUPPORTED -38
#define ERR_SYSINIT -47
#define MODULE_COUNT 3
#define SIM_PORT 1

typedef struct {
    unsigned id;
    short address;
    const char *type;
    short unit, kind, decimals, alarmDelay;
    double base, swing, minAlarm, maxAlarm, displayMin, displayMax, offset, scale, version;
    char designator[17];
} Module;

static Module modules[MODULE_COUNT] = {
    { 0x00212345u, 1, "Temperaturmodul T1", 1, 1, 1, 3, 20.0, 5.0, 10.0, 40.0, -50.0, 150.0, 0.0, 1.0, 21.0, "Halle 1" },
    { 0x02012346u, 2, "Feuchtemodul H1", 10, 10, 1, 3, 50.0, 20.0, 20.0, 65.0, 0.0, 100.0, 0.0, 1.0, 14.0, "Lager" },
    { 0x04112347u, 3, "Druckmodul P1", 23, 20, 0, 5, 1013.0, 8.0, 950.0, 1050.0, 800.0, 1200.0, 0.0, 1.0, 30.0, "Aussen" },
};

static int portOpen = 0;
static int additionalDelay = 50000;
static int loggingOn = 0;
static unsigned char loggingMode = 0;
static int foundCount = 0;

typedef void (*FoundCallback)(unsigned id, unsigned short address);
typedef void (*FoundOnNodeCallback)(unsigned nodeId, unsigned short nodeAddress, unsigned id, unsigned short address);
typedef void (*ProgressCallback)(int status, int p1, int p2, int p3, int p4);
typedef void (*AddressChangedCallback)(short port, int id, short address);
static FoundCallback moduleFound = 0, nodeFound = 0;
static FoundOnNodeCallback moduleFoundOnNode = 0;
static ProgressCallback progress = 0;
static AddressChangedCallback addressChanged = 0;

static Module *ByAddress(short address)
{
    for (int i = 0; i < MODULE_COUNT; i++)
        if (modules[i].address == address) return &modules[i];
    return 0;
}

static Module *ByID(unsigned id)
{
    for (int i = 0; i < MODULE_COUNT; i++)
        if (modules[i].id == id) return &modules[i];
    return 0;
}

/* base +/- swing, a triangle over two minutes, so that each read sees the value of its time */
static double Value(const Module *m)
{
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    double phase = (double)(now.tv_sec % 120) + now.tv_nsec / 1e9;
    double tri = phase < 60.0 ? phase / 30.0 - 1.0 : 3.0 - phase / 30.0;
    return m->base + m->swing * tri;
}

/* Lokalisierung.SystemStatus: 0x1 max alarm, 0x2 min alarm */
static int Status(const Module *m)
{
    double v = Value(m);
    return (v > m->maxAlarm ? 0x1 : 0) | (v < m->minAlarm ? 0x2 : 0);
}

static int Text(const char *text, unsigned char *buffer)
{
    int length = (int)strlen(text);
    memcpy(buffer, text, (size_t)length + 1);
    return length;
}

/* language offset of a text code: Sprache = 0x0000 Deutsch, 0x1000 Englisch, ... */
static int English(int code) { return ((code + 0x800) >> 12) == 1; }
static int Plain(int code) { return code - (((code + 0x800) >> 12) << 12); }

short EBOpenCom(short port, short baudRate, short converter)
{
    (void)baudRate; (void)converter;
    if (port != SIM_PORT) return ERR_PORT_NOT_READY;
    portOpen = 1;
    return port;
}

short FastOpenCom(short port) { return EBOpenCom(port, 4800, 6); }

short EBCloseCom(void)
{
    portOpen = 0;
    return 0;
}

short SearchForComPorts(short *ports, short *length)
{
    ports[0] = SIM_PORT;
    *length = 1;
    return 1;
}

int GetAdditionalDelay(void) { return additionalDelay; }
int SetAdditionalDelay(int delay) { return additionalDelay = delay; }

short EBTransmit(short address, short code, short *priority, double *floatValue, int *integerValue)
{
    if (!portOpen) return ERR_PORT_NOT_READY;
    *priority = 0;
    if (code == READ_ADDRESS && (address == 255 || address == 4092)) {
        Module *m = ByID((unsigned)*integerValue);
        if (!m || address == 4092) return ERR_NO_ANSWER;
        *integerValue = m->address;
        return 0;
    }
    if (code == SetAddressByID) {
        Module *m = ByID((unsigned)*integerValue);
        if (!m || address < 1 || address > 239) return ERR_NO_ANSWER;
        m->address = address;
        return 0;
    }
    if (code == Transmitcode_Ruecksetzen && address == 255) return 0;
    Module *m = ByAddress(address);
    if (!m) return ERR_NO_ANSWER; /* also the master (254) and the nodes (4092, n<<8|0xFC) */
    switch (code) {
    case Messwert: *floatValue = Value(m); *priority = Status(m) != 0; return 0;
    case StatusLesen: *integerValue = Status(m); return 0;
    case StatusAbfragenErrorCountAbfragenUndWertLoeschen: *floatValue = Value(m); *integerValue = Status(m); return 0;
    case IDNummer: *integerValue = (int)m->id; return 0;
    case AnzeigeMessEinheit: *integerValue = m->unit; return 0;
    case AnzeigeMessArt: *integerValue = m->kind; return 0;
    case AnzeigeDecimalPointPosition: *integerValue = m->decimals; return 0;
    case MinimalwertSchaltschwelle: *floatValue = m->minAlarm; return 0;
    case MaximalwertSchaltschwelle: *floatValue = m->maxAlarm; return 0;
    case AlarmSummierverzoegerung: *integerValue = m->alarmDelay; return 0;
    case AnzeigeMinimum: *floatValue = m->displayMin; return 0;
    case AnzeigeMaximum: *floatValue = m->displayMax; return 0;
    case Nullpunktverschiebung: *floatValue = m->offset; return 0;
    case Steigungskorrektur: *floatValue = m->scale; return 0;
    case Versionsnummer: *floatValue = m->version; return 0;
    case KanalZahl: *floatValue = 1; *integerValue = 1; return 0;
    case EBTMinimalenAlarmGrenzenwertSetzen: m->minAlarm = *floatValue; return 0;
    case EBTMaximalenAlarmGrenzenwertSetzen: m->maxAlarm = *floatValue; return 0;
    case EBTMinimalenAnzeigeBereichswertSetzen: m->displayMin = *floatValue; return 0;
    case EBTMaximalenAnzeigeBereichswertSetzen: m->displayMax = *floatValue; return 0;
    case DecimalPointEQ: m->decimals = (short)*integerValue; return 0;
    case SetGroupIdChar: return 0;
    case Transmitcode_Ruecksetzen: return 0;
    default: return ERR_NOT_SUPPORTED;
    }
}

short EBTransmitString(short address, short code, short *priority, unsigned char *text, short *length)
{
    if (!portOpen) return ERR_PORT_NOT_READY;
    Module *m = ByAddress(address);
    if (!m) return ERR_NO_ANSWER;
    *priority = 0;
    if (code == Transmitcode_AnzeigeRueckmelden) {
        *length = (short)Text(m->designator, text);
        return *length;
    }
    if (code == Transmitcode_AnzeigeSetzen && *length > 0) {
        size_t n = (size_t)(*length - 1) < sizeof m->designator - 1 ? (size_t)(*length - 1) : sizeof m->designator - 1;
        memcpy(m->designator, text, n);
        m->designator[n] = 0;
        return *length;
    }
    return ERR_NOT_SUPPORTED;
}

/* modules get the addresses 1..n in order and are reported one by one */
short EBSysinit(short address)
{
    (void)address;
    if (!portOpen) return ERR_PORT_NOT_READY;
    foundCount = MODULE_COUNT;
    for (int i = 0; i < MODULE_COUNT; i++) {
        modules[i].address = (short)(i + 1);
        if (moduleFound) moduleFound(modules[i].id, (unsigned short)modules[i].address);
    }
    return MODULE_COUNT;
}

/* there is no bus node on the simulated port */
short EBNodeSysinit(void)
{
    if (!portOpen) return ERR_PORT_NOT_READY;
    foundCount = 0;
    return 0;
}

short CompleteSystemInitialisation(void)
{
    if (!portOpen) return ERR_PORT_NOT_READY;
    if (progress) progress(0, 0, MODULE_COUNT, 0, 0);
    return EBSysinit(255);
}

int EBReadID(short index) { return index >= 0 && index < foundCount ? (int)modules[index].id : ERR_SYSINIT; }
short EBReadAddress(short index) { return index >= 0 && index < foundCount ? modules[index].address : ERR_SYSINIT; }
short EBSearchAddresses(short mode) { (void)mode; return (short)foundCount; }

short GetType(unsigned id, unsigned char *text)
{
    Module *m = ByID(id);
    return (short)Text(m ? m->type : "", text);
}

unsigned char GetUnit(short code, unsigned char *text)
{
    switch (Plain(code)) {
    case 1: return (unsigned char)Text("\xB0" "C", text);
    case 2: return (unsigned char)Text("\xB0" "F", text);
    case 3: return (unsigned char)Text("K", text);
    case 10: return (unsigned char)Text(English(code) ? "%RH" : "%rF", text);
    case 20: return (unsigned char)Text("bar", text);
    case 21: return (unsigned char)Text("mbar", text);
    case 23: return (unsigned char)Text("hPa", text);
    case 101: return (unsigned char)Text("mA", text);
    case 105: return (unsigned char)Text("V", text);
    default: text[0] = 0; return 0;
    }
}

unsigned char GetMeasurement(short code, unsigned char *text)
{
    int en = English(code);
    switch (Plain(code)) {
    case 1: return (unsigned char)Text(en ? "Temperature" : "Temperatur", text);
    case 10: return (unsigned char)Text(en ? "Relative humidity" : "Relative Luftfeuchtigkeit", text);
    case 20: return (unsigned char)Text(en ? "Absolute pressure" : "Absolutdruck", text);
    case 160: return (unsigned char)Text(en ? "Current" : "Strom", text);
    case 180: return (unsigned char)Text(en ? "Voltage" : "Spannung", text);
    default: text[0] = 0; return 0;
    }
}

/* code = language offset + bit number 0..15 of the status word */
short GetStatusMessage(int code, unsigned char *text)
{
    int en = English(code);
    switch (Plain(code)) {
    case 0: return (short)Text(en ? "Max alarm" : "Max-Alarm", text);
    case 1: return (short)Text(en ? "Min alarm" : "Min-Alarm", text);
    case 2: return (short)Text(en ? "Display range exceeded" : "Darstellbarer Bereich \xFC" "berschritten", text);
    case 3: return (short)Text(en ? "Below display range" : "Darstellbarer Bereich unterschritten", text);
    case 4: return (short)Text(en ? "Display off" : "Anzeige aus", text);
    case 5: return (short)Text(en ? "PC control" : "PC-Steuerung", text);
    case 6: return (short)Text(en ? "Local control" : "Lokale Steuerung", text);
    case 8: return (short)Text(en ? "Measuring range exceeded" : "Messbereich \xFC" "berschritten", text);
    case 9: return (short)Text(en ? "Below measuring range" : "Messbereich unterschritten", text);
    case 10: return (short)Text(en ? "Sensor error" : "Sensorfehler", text);
    case 12: return (short)Text(en ? "System error" : "Systemfehler", text);
    case 13: return (short)Text(en ? "Calculation not possible" : "Berechnung nicht m\xF6glich", text);
    case 15: return (short)Text(en ? "Low battery" : "Batterie schwach", text);
    default: text[0] = 0; return 0;
    }
}

/* code = error (negative) + language offset */
int GetErrorMessageRet(short code, unsigned char *text)
{
    int en = English(code);
    switch (Plain(code)) {
    case 0: return Text("OK", text);
    case -2: return Text(en ? "Port already open" : "Port bereits ge\xF6" "ffnet", text);
    case -3: return Text(en ? "Port not ready" : "Port nicht bereit", text);
    case -23: return Text(en ? "Transmission error: sensor module does not answer" : "\xDC" "bertragungsfehler: Sensormodul antwortet nicht", text);
    case -36: return Text(en ? "Return value is an error code" : "R\xFC" "ckgabewert ist Fehlercode", text);
    case -38: return Text(en ? "Negative acknowledge from the sensor module" : "Negative Quittung vom Sensormodul", text);
    case -47: return Text(en ? "System initialisation failed" : "Systeminitialisierung fehlerhaft", text);
    default: return Text(en ? "Unknown bus error code" : "Unbekannter EASYBus-Fehlercode", text);
    }
}

/* special value instead of a measured value (Lokalisierung.FehlerMeldungen 100000000 ...) plus language offset */
int GetErrorMessageFL(double value, unsigned char *text)
{
    long special = (long)value - 100000000L;
    int en = special >= 0x1000 && special < 0x2000;
    switch (special >= 0 ? special % 0x1000 : -1) {
    case 0: return Text(en ? "Measuring range exceeded" : "Messbereich \xFC" "berschritten", text);
    case 1: return Text(en ? "Below measuring range" : "Messbereich unterschritten", text);
    case 10: return Text(en ? "Calculation not possible" : "Berechnung nicht m\xF6glich", text);
    case 12: return Text(en ? "Battery empty" : "Batterie leer", text);
    case 13: return Text(en ? "No sensor" : "Kein Sensor", text);
    case 19: return Text(en ? "Data not valid" : "Daten ung\xFCltig", text);
    default: return Text(en ? "No valid measured value" : "Kein g\xFCltiger Messwert", text);
    }
}

int ActivateSysInitProtocolLogging(int activate, unsigned char mode, unsigned code)
{
    if (code != 719254907u) return 0;
    loggingOn = activate != 0;
    loggingMode = mode;
    return 1;
}

int GetProtocollLoggingMode(unsigned char *activated, unsigned char *mode)
{
    *activated = (unsigned char)loggingOn;
    *mode = loggingMode;
    return 1;
}

void SetModuleFoundEventCallback(FoundCallback callback) { moduleFound = callback; }
void SetNodeFoundEventCallback(FoundCallback callback) { nodeFound = callback; }
void SetModuleFoundOnNodeEventCallback(FoundOnNodeCallback callback) { moduleFoundOnNode = callback; }
void SetDLLProgressEventCallback(ProgressCallback callback) { progress = callback; }
void SetAdresseGeaendertEventCallback(AddressChangedCallback callback) { addressChanged = callback; }
