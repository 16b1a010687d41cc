/*
 * Lookup contract keyed by EDI type and version strings, returning group names and a
 * position-attribute flag.
 */
using System;

namespace dk.dalvilix.xmlediconverter.DOMEdi
{
    public interface IDOMEdiParserProperties
    {
        string GetHiddenGrp(String editype, String ediversion, string segmentgrp, string segment);

        string GetParentGrp(String editype, String ediversion, string segmentgrp);

        bool UsePositionAttributes(string editype, string ediversion);
    }
}
