using System;namespace SolsaTra.V1.Module.Online{[Flags()]public enum IdentifyOptions{Default=0x00,UploadFromHardware=0x01,IdentifyBackplaneModules=0x02,IdentifySdlElements=0x04,}}
