namespace Base
{
    /// <summary>
    /// Семейство устройств (имена пишутся в ini-файл настроек и в xml-список обновлений)
    /// </summary>
    public enum TypeDeviceGM
    {
        Unidentified, GMApc, GMApcV2, GMV2Grand, GMV3Grand, GMV2Mag, GMV3Mag, GMV2_PU, GMV3_PU,
        GMV2_UpdateSoft, UpdateSoftProgramm, GM125, GMLog, GMPOST, GMUpdateTime, GMV2GSM
    }

    public enum TypeProgramm { m_User, m_Reg, m_Developer, m_Debug }

    public enum TypeDeviceInputLineGMV2
    {
        eNotUsed, eKeyBoard, ePortAccess, eKeyDevice, eRelayDevice, eGSMDevice, eCALAN,
        eBUPURIP, eBUPURIPRM, eBUPURIPRM8, eBUPURIPRM16
    }

    public enum TypeDeviceInputLineGMPU
    {
        eNotUse, eBUPU, eKeyBoard, eBUPURIP, eBUPURIPRM, eBUPURIPRM8, eBUPURIPRM16, eKey, eRelay,
        eGSMModule, eCALAN
    }

    /// <summary>
    /// Тип устройства на линии МАГ: слот 0 исходящей линии хранится как 0 (eMag), остальные как 1 (eKeyBoard)
    /// </summary>
    public enum TypeDeviceInputLineGMMAG
    {
        eMag = 0, eKeyBoard = 1, eNotUse, eKeyBoardGM, eKeyBoardPU, eNotConnect, eBUPU, eBUPURIP,
        eGrandMag, ePU, eKey, eRelay, eGSMModule, eCALAN
    }

    public enum TypeDeviceInputLineGM125 { eNotUse, eKeyBoard, eAPS }

    public enum TypeMAGLine { eUndefined, eOutLine, eExternalLine }

    public enum TypeRelayDevice
    {
        m_Not_used, m_Protective, m_ProtectiveAlarm, m_Firefighter, m_Fire, m_Technological,
        m_Fault, m_Attention, m_Start, m_Starting
    }

    public enum TypeKeyDevice
    {
        m_Not_used, m_LightAlarm, m_Siren_5m, m_Siren_Const, m_Exit_var1, m_Exit_var2, m_Voice_Messaging,
        m_Voice_Messaging_5m, m_Fire, m_Fault, m_Technological, m_Attention, m_Start, m_Starting,
        m_AutomationOff, m_GoAway, m_NoCome
    }

    public enum TypeShDevice { m_Not_used, m_Protective, m_Firefighter, m_Technological }

    public enum TypeBreakBeep { m_In, m_No, m_Yes }

    public enum TypeBLK { m_Fire, m_No, m_Yes }

    public enum TypeZone125 { eNotUse, eAlarm, eFire, eTechnologisch }

    public enum TypeZoneSecurityOrFireGM125 { eNotUse, eSecurity, eFire, eAny }

    public enum TypeSensorGM125
    {
        eNotUse, eSmoky, eManual, eAddressTag, eThermic, eSMK, eSecurity_Information, eSecurity_Sound
    }

    public enum TypWindows
    {
        eClose, eGetInfoSystem, eDefaultReset, eLoadConfig, eLoadLog, eLoadLogGM, eLoadLogMAG,
        eSaveConfig, eDefaultSetingDevice, eFindAdapter, eEnableButton, eCheck
    }

    public enum TypeActionForControl
    {
        eAdd, eClear, eEnabled, eIndexShowStringComboBox, eClosePort, eOpenPort, eVisible, eConfigListe125
    }

    public enum LightComPort { eConnected, eNotConnected, eError, eWaitConnected }

    public enum XmodemVariants { XModem1K, XModemCRC, XModem19200CRC, XModemChecksum }

    public enum TypeActionXmodem
    {
        eStartSendPaket, eNextSendPaket, eSendPaket, eRepitionPaket, eEndSendPacket, eStopPaket, eError
    }

    public enum TypeForums { }

    /// <summary>
    /// Индикация поста: байт состояния из ответа устройства
    /// </summary>
    public enum IndPost { eIND_Def = 0 }

    public enum TypeUpdateProgressBar { eGetAuvtoUpdate, eSetValue }

    public enum TypeTacticDataGrid { eHeder, eAddBool, eAddTextHeader }

    public enum TypeCommandRM { eAddRM4, eAddRM8, eAddRM16, eDeleteRm }

    public enum StatusDialog
    {
        eOpen, eClose, eShowDialog, eShowButton, eVisibleButton_NOT, eVisibleProgress_NOT, eSetText, eMaxSizeDisable
    }

    /// <summary>
    /// Индекс грида в списке гридов окна. Грид типов ШС новой версии - тот же, что и eChoseTypeSh
    /// </summary>
    public enum NumberDataGride
    {
        eChoseTypeSh = 2, eChoseTypeSHVer = eChoseTypeSh, eChoseGroup = 3, eChoseRelay = 4, eChoseKey = 5,
        eChosePortAccess = 7, eChoseKeyBoard = 9, eChoseTypeSHVerOld = 100
    }

    public enum SaveHeadGMPost { eAlleHead }

    public enum StateSh
    {
        eNormal, eErrro, eResetState, eAlarm, eAlarmTechno, eAchtung, eFire, eNormalNichtAlleSh
    }

    /// <summary>
    /// Окно байтов записи для HiLowToNumber. Время записи журнала лежит в том же окне, что и адрес
    /// </summary>
    public enum TypString { eChoseAdress, eChoseTime = eChoseAdress, eChoseEvent, eChoseTimeDevice }

    public enum TypeKanalGSM { eNotUse, eGTS }

    public enum TypeOperationGMUpdate { eDefaultSetting, eClearCrc, eResetDevice }

    /// <summary>
    /// Индекс в DescriptionTypDevice.NameDevice
    /// </summary>
    public enum NumberDeviceDescription
    {
        eGMSH = 0, eGMSH56000, eGMPU, eGMPUV3, ePU, ePUV3, eGM3, eGM3V3, e125, e500, Unidentified
    }

    /// <summary>
    /// Номер программы устройства (байт 9 идентификации), по которому выбираются имена V3
    /// </summary>
    public enum FakProgSoft { ehMaster = 1 }

    public enum StateStartPu { eNotProhibited, eForbidden, eStart, ePusk, eResetState }

    public enum StateAutomaticPu { eEin, eAus }

    public enum TypeDeviceSoft { eMainMagistrator }

    public enum StateAkm { eNormal }

    public enum State220 { eNormal }
}
